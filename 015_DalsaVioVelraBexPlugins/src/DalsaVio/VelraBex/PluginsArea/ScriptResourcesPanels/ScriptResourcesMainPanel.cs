/*
 * A WinForms user control that lays out two script list editors, one for tests and one for
 * actions, in a left-hand group box container, with a statement editor panel filling the right
 * side of a splitter. The constructor builds the designer layout, then applies localized labels,
 * fonts, list types and statement types, then fills the image list. When either list raises
 * RefreshBatch or SelectedItemChanged, the handler calls Unselect on the other list, and
 * RefreshView also shows the chosen item in the statement editor. The Environment setter passes
 * one environment object to all three inner panels.
 */
using System;
using System.Windows.Forms;
using DalsaVio.VelraBex._Utils;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio._Resources;
using static DalsaVio._Controls.Drawing;
using DalsaVio.VelraBex.PluginsArea.ScriptResourcesPanels.InnerPanels;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;

namespace DalsaVio.VelraBex.PluginsArea.ScriptResourcesPanels
{
	public class ScriptResourcesMainPanel : SkyUserControl
	{
        private System.Windows.Forms.Panel panel1;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Write-only. InitializeComponent leaves all three inner panels with a null Environment,
        /// so callers must assign this before the panels need it.
        /// </summary>
        public Types.Environment.SKEnvironment Environment 
        {
            set 
            {
                BatchListEditorPanelActions.Environment = value;
                BatchListEditorPanelTests.Environment = value;
                StatementEditorPanel.Environment = value;
            }
        }


        #region Constructors
        public ScriptResourcesMainPanel()
		{
			InitializeComponent();
            // Must follow InitializeComponent: it needs the controls to exist, and it replaces the
            // hard-coded designer labels such as "Tests" with localized strings.
            this.DalsavioLoadComponent();
            // We setup the ImageList Object.
            this.SetupImages();
        }
        #endregion


        #region Components

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
            this.groupBox1 = new DalsaVio._Controls.GroupBox();
            this.BatchListEditorPanelTests = new DalsaVio.VelraBex.PluginsArea.ScriptResourcesPanels.InnerPanels.ScriptListEditorPanel();
            this.groupBox2 = new DalsaVio._Controls.GroupBox();
            this.BatchListEditorPanelActions = new DalsaVio.VelraBex.PluginsArea.ScriptResourcesPanels.InnerPanels.ScriptListEditorPanel();
            this.ScriptImageList = new System.Windows.Forms.ImageList(this.components);
            this.panel2 = new System.Windows.Forms.Panel();
            this.StatementEditorPanel = new DalsaVio.VelraBex.PluginsArea.ScriptResourcesPanels.InnerPanels.BatchEditorPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.splitterPanelMain = new DalsaVio._Controls.SplitterPanel();
            this.panelTopMargin = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.groupBoxContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.splitterPanelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBoxContainer1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(250, 495);
            this.panel1.TabIndex = 4;
            // 
            // groupBoxContainer1
            // 
            this.groupBoxContainer1.Controls.Add(this.groupBox1);
            this.groupBoxContainer1.Controls.Add(this.groupBox2);
            this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.groupBox1,
            this.groupBox2});
            this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
            this.groupBoxContainer1.Name = "groupBoxContainer1";
            this.groupBoxContainer1.Size = new System.Drawing.Size(250, 495);
            this.groupBoxContainer1.TabIndex = 2;
            // 
            // groupBox1
            // 
            this.groupBox1.Control = this.BatchListEditorPanelTests;
            this.groupBox1.Controls.Add(this.BatchListEditorPanelTests);
            this.groupBox1.Image = Shared.policy_script_test;
            this.groupBox1.Label = "Tests";
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(250, 247);
            this.groupBox1.TabIndex = 1;
            // 
            // BatchListEditorPanelTests
            // 
            this.BatchListEditorPanelTests.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.BatchListEditorPanelTests.BatchType = EBatchType.Test;
            this.BatchListEditorPanelTests.contextMenuTreeView = null;
            this.BatchListEditorPanelTests.DatabasePermission = EPermission.Read | EPermission.Write | EPermission.Delete;
            this.BatchListEditorPanelTests.Environment = null;
            this.BatchListEditorPanelTests.Image = Shared.policy_script_test;
            this.BatchListEditorPanelTests.Label = "User-Defined Test";
            this.BatchListEditorPanelTests.Location = new System.Drawing.Point(0, 28);
            this.BatchListEditorPanelTests.Name = "BatchListEditorPanelTests";
            this.BatchListEditorPanelTests.Size = new System.Drawing.Size(250, 218);
            this.BatchListEditorPanelTests.statementEditor = null;
            this.BatchListEditorPanelTests.TabIndex = 0;
            this.BatchListEditorPanelTests.RefreshBatch += new DalsaVio.VelraBex.PluginsArea.ScriptResourcesPanels.InnerPanels.RefreshViewEventHandler(this.RefreshView);
            this.BatchListEditorPanelTests.SelectedItemChanged += new DalsaVio.VelraBex.PluginsArea.ScriptResourcesPanels.InnerPanels.GpoListEditorSelectedItemChanged(this.BatchListEditorPanelTests_SelectedItemChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Control = this.BatchListEditorPanelActions;
            this.groupBox2.Controls.Add(this.BatchListEditorPanelActions);
            this.groupBox2.Image = Shared.policy_script_action;
            this.groupBox2.Label = "Actions";
            this.groupBox2.Location = new System.Drawing.Point(0, 247);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(250, 248);
            this.groupBox2.TabIndex = 2;
            // 
            // BatchListEditorPanelActions
            // 
            this.BatchListEditorPanelActions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.BatchListEditorPanelActions.BatchType = EBatchType.Action;
            this.BatchListEditorPanelActions.contextMenuTreeView = null;
            this.BatchListEditorPanelActions.DatabasePermission = EPermission.Read | EPermission.Write | EPermission.Delete;
            this.BatchListEditorPanelActions.Environment = null;
            this.BatchListEditorPanelActions.Image = Shared.policy_script_action;
            this.BatchListEditorPanelActions.Label = "User-Defined Action";
            this.BatchListEditorPanelActions.Location = new System.Drawing.Point(0, 28);
            this.BatchListEditorPanelActions.Name = "BatchListEditorPanelActions";
            this.BatchListEditorPanelActions.Size = new System.Drawing.Size(250, 220);
            this.BatchListEditorPanelActions.statementEditor = null;
            this.BatchListEditorPanelActions.TabIndex = 0;
            this.BatchListEditorPanelActions.RefreshBatch += new DalsaVio.VelraBex.PluginsArea.ScriptResourcesPanels.InnerPanels.RefreshViewEventHandler(this.RefreshView);
            this.BatchListEditorPanelActions.SelectedItemChanged += new DalsaVio.VelraBex.PluginsArea.ScriptResourcesPanels.InnerPanels.GpoListEditorSelectedItemChanged(this.BatchListEditorPanelActions_SelectedItemChanged);
            // 
            // ScriptImageList
            // 
            this.ScriptImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.ScriptImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.ScriptImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.StatementEditorPanel);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(255, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(660, 495);
            this.panel2.TabIndex = 6;
            // 
            // StatementEditorPanel
            // 
            this.StatementEditorPanel.CanBrowseItem = null;
            this.StatementEditorPanel.CurrentGpo = null;
            this.StatementEditorPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.StatementEditorPanel.Environment = null;
            this.StatementEditorPanel.Location = new System.Drawing.Point(0, 25);
            this.StatementEditorPanel.Module = -1L;
            this.StatementEditorPanel.Name = "StatementEditorPanel";
            this.StatementEditorPanel.Padding = new System.Windows.Forms.Padding(0, 28, 0, 0);
            this.StatementEditorPanel.Size = new System.Drawing.Size(660, 470);
            this.StatementEditorPanel.TabIndex = 2;
            // 
            // panel3
            // 
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(660, 25);
            this.panel3.TabIndex = 3;
            // 
            // splitterPanelMain
            // 
            this.splitterPanelMain.CommandControl = this.panel1;
            this.splitterPanelMain.Controls.Add(this.panel2);
            this.splitterPanelMain.Controls.Add(this.panel1);
            this.splitterPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitterPanelMain.Location = new System.Drawing.Point(0, 1);
            this.splitterPanelMain.MainControl = this.panel2;
            this.splitterPanelMain.Name = "splitterPanelMain";
            this.splitterPanelMain.Size = new System.Drawing.Size(915, 495);
            this.splitterPanelMain.SplitterSize = 5;
            this.splitterPanelMain.TabIndex = 3;
            // 
            // panelTopMargin
            // 
            this.panelTopMargin.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTopMargin.Location = new System.Drawing.Point(0, 0);
            this.panelTopMargin.Name = "panelTopMargin";
            this.panelTopMargin.Size = new System.Drawing.Size(915, 1);
            this.panelTopMargin.TabIndex = 4;
            // 
            // ScriptResourcesMainPanel
            // 
            this.Controls.Add(this.splitterPanelMain);
            this.Controls.Add(this.panelTopMargin);
            this.Name = "ScriptResourcesMainPanel";
            this.Size = new System.Drawing.Size(915, 496);
            this.panel1.ResumeLayout(false);
            this.groupBoxContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.splitterPanelMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region InitializeComponent

        private void DalsavioLoadComponent()
        {
            this.BatchListEditorPanelTests.GpoType = Types.GpoType.Test;
            this.BatchListEditorPanelActions.GpoType = Types.GpoType.Action;

            this.groupBox1.FontColor = Colors.GroupBoxSubTitle;
            this.groupBox2.FontColor = Colors.GroupBoxSubTitle;
            this.groupBox1.HeaderFont = Fonts.GroupBoxTitleSmall;
            this.groupBox2.HeaderFont = Fonts.GroupBoxTitleSmall;

            this.groupBox1.Label = Messages.GetString("__g_groupbox_tests__", true);
            this.groupBox2.Label = Messages.GetString("__g_groupbox_actions__", true);

            this.BatchListEditorPanelTests.Label = Messages.GetString("__g_desc_statementtest__", true);
            this.BatchListEditorPanelActions.Label = Messages.GetString("__g_desc_statementaction__", true);

            // If an exception is thrown here, it is shown as a popup and construction continues.
            // Any step after the failing line, such as setting the statement types, is skipped.
            try
            {
                groupBoxContainer1._GradientColor1 = Colors.Control;
                groupBoxContainer1._GradientColor2 = Colors.ControlLightLight;
                groupBoxContainer1.RecalculateGradients();

                // StatementType is separate from GpoType set above. Each list gets the class for
                // its own kind of item.
                this.BatchListEditorPanelTests.StatementType = typeof(UserDefinedTest);
                this.BatchListEditorPanelActions.StatementType = typeof(UserDefinedAction);
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.Popup, false);
            }
        }
        #endregion


        #region InitialializeImages
        /// <summary>
        /// Several keys share one bitmap; for example, "BuiltinTest" and "UserDefinedTest" both use
        /// the test icon. Items are looked up by these key strings.
        /// </summary>
        public void SetupImages()
        {
            this.ScriptImageList.Images.Add("Keyword", Shared.generic_action_settings);
            this.ScriptImageList.Images.Add("BuiltinTest", Shared.policy_script_test);
            this.ScriptImageList.Images.Add("UserDefinedTest", Shared.policy_script_test);
            this.ScriptImageList.Images.Add("ReloadBatch", Shared.policy_script_action);
            this.ScriptImageList.Images.Add("Actions", Shared.policy_script_action);
            this.ScriptImageList.Images.Add("Batch", Shared.policy_script_script);
            this.ScriptImageList.Images.Add("ResultTrue", Shared.generic_notification_allowed);
            this.ScriptImageList.Images.Add("ReturnFalse", Shared.generic_notification_denied);
        }
        #endregion


        #region

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The ImageList was created with the components container, so disposing the container
            // also releases it.
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #endregion

        #region Utilities Methods
        /// <summary>
        /// Re-entrancy flag for RefreshView. A call made while another is still running returns at
        /// once, so the nested Unselect and editor update do not repeat.
        /// </summary>
        private bool _refreshing;

        /// <summary>
        /// Reloads the tests list first, then the actions list.
        /// </summary>
        public void UpdateStatementsList()
        {
            BatchListEditorPanelTests.RefreshStatementList();
            BatchListEditorPanelActions.RefreshStatementList();
        }


        /// <summary>
        /// For example, if sender is the tests list, the actions list is unselected and the editor
        /// shows currentGpo. If sender is neither list, nothing is unselected but the editor is
        /// still updated.
        /// </summary>
        private void RefreshView(Types.SKGpo currentGpo, object sender)
        {
            if (_refreshing)
            {
                return;
            }
            _refreshing = true;
            if (sender == BatchListEditorPanelTests)
            {
                BatchListEditorPanelActions.Unselect();
            }
            else if (sender == BatchListEditorPanelActions)
            {
                BatchListEditorPanelTests.Unselect();
            }

            // This runs even when currentGpo is null, so the editor is handed whatever the list
            // passed.
            StatementEditorPanel.Object = currentGpo;

            _refreshing = false;
        }

        #endregion

        #region Events
        /// <summary>
        /// Mirrors the handler below: a selection in one list clears the other.
        /// </summary>
        private void BatchListEditorPanelTests_SelectedItemChanged(object sender, EventArgs e)
        {
            BatchListEditorPanelActions.Unselect();
        }

        private void BatchListEditorPanelActions_SelectedItemChanged(object sender, EventArgs e)
        {
            BatchListEditorPanelTests.Unselect();
        }
        #endregion

        #region Controls
        private ImageList ScriptImageList;
        private InnerPanels.BatchEditorPanel StatementEditorPanel;
        private GroupBoxContainer groupBoxContainer1;
        private DalsaVio._Controls.GroupBox groupBox1;
        private InnerPanels.ScriptListEditorPanel BatchListEditorPanelTests;
        private DalsaVio._Controls.GroupBox groupBox2;
        private InnerPanels.ScriptListEditorPanel BatchListEditorPanelActions;
        private System.Windows.Forms.Panel panel2;
        private DalsaVio._Controls.SplitterPanel splitterPanelMain;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panelTopMargin;
        #endregion Controls
    }
}
