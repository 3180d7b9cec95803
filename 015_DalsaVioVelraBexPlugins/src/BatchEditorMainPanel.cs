/*
 * Edits the statement trees behind user-defined tests, actions and batches. Three list panels on
 * the left pick a root statement. Its tree is drawn in treeView1, with a property grid and a help
 * area below it. ParentDomain decides which list panels appear, based on the licence check, and
 * then UpdateStatements hands the domain's collections to the panels and rebuilds the shared
 * TypeCore lists that fill the context menus. The list panels raise RefreshBatch into RefreshView,
 * which stores the current collection and root and rebuilds the tree. Every edit path (context
 * menu, Delete key, drag and drop, property change) changes the Statement objects and then calls
 * RefreshView again. Nearly every method catches its exceptions and logs them silently.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using DalsaVio;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;
using static DalsaVio.VelraBex.Core;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Controls;

using Drawing = System.Drawing;
using Drawing2D = System.Drawing.Drawing2D;
using Windows = System.Windows.Forms;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Sealed user control. Most of its state is the current root statement and collection, plus
	/// the static scroll positions and reserved tests further down.
	/// </summary>
	public sealed class BatchEditorMainPanel : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The one statement tree of the control. Each of the three list panels is given this same
		/// control as its statementEditor, so whichever panel was used last decides what it shows.
		/// </summary>
		DalsaVio._Controls.TreeViewEx treeView1;
		System.Windows.Forms.MenuItem menuItemAddStatement;
		System.Windows.Forms.MenuItem menuItemIFAND;
		System.Windows.Forms.MenuItem menuItemIFOR;
		System.Windows.Forms.MenuItem menuItemIFNOT;
		System.Windows.Forms.MenuItem menuItemRemove;
		System.Windows.Forms.ImageList imageList1;
		DalsaVio._Controls.SplitterPanel splitterPanel1;
		System.Windows.Forms.Panel panel1;
		DalsaVio._Controls.StaticImageList staticImageList1;
		DalsaVio._Controls.SplitterPanel splitterPanel2;
		DalsaVio._Controls.SplitterPanel splitterPanel3;
		System.Windows.Forms.Panel panel2;
		DalsaVio._Controls.PropertyGridView propertyGridView1;
		System.Windows.Forms.Panel panel3;
		DalsaVio._Controls.GradientPanel gradientPanel1;
		System.Windows.Forms.Label label2;
		System.Windows.Forms.Label label1;
		System.Windows.Forms.Label label3;
		DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
		DalsaVio._Controls.GroupBox groupBox1;
		DalsaVio._Controls.GroupBox groupBox2;
		DalsaVio._Controls.GroupBox groupBox3;
		/// <summary>
		/// The list panels differ only in BatchType, the statement type set in the constructor,
		/// image and label. Each one raises RefreshBatch into RefreshView with its own collection
		/// and root.
		/// </summary>
		BatchListEditorPanel BatchListEditorPanelTests;
		BatchListEditorPanel BatchListEditorPanelActions;
		BatchListEditorPanel BatchListEditorPanelBatchs;
		/// <summary>
		/// Shared by treeView1 and all three list panels. BeginBuildTree detaches it from the tree
		/// and BuildTree reattaches it only for a loaded root.
		/// </summary>
		System.Windows.Forms.ContextMenu contextMenuTreeView;
		private System.Windows.Forms.MenuItem menuItemAddBuiltInTest;
		private System.Windows.Forms.MenuItem menuItemAddUserDefinedTest;
		private System.Windows.Forms.MenuItem menuItemAddBuiltInAction;
		private System.Windows.Forms.MenuItem menuItemsplitter3;
		private System.Windows.Forms.MenuItem menuItemsplitter1;
		private System.Windows.Forms.MenuItem menuItemsplitter2;
		private System.Windows.Forms.MenuItem menuItemAddUserDefinedAction;

		private System.ComponentModel.IContainer components;
		private skEnvironment _Environment;
		/// <summary>
		/// Licence result of the previous ParentDomain call. It lets the group boxes be rebuilt
		/// only when access changes, or on every call while access is denied.
		/// </summary>
		bool last_acces = false;
		skDomain _ParentDomain = null;
		/// <summary>
		/// Collection the current root belongs to. Only RefreshView sets it; RemoveStatement takes
		/// it as the collection to remove from.
		/// </summary>
		skStatementCollection _CurrentCollection = null;
		/// <summary>
		/// Statement that was selected before the last rebuild, handed to EndBuildTree to reselect.
		/// It keeps its old value when a rebuild started with nothing selected.
		/// </summary>
		Statement _Selected = null;

		public skEnvironment Environment
		{
			get { return _Environment; }
			set { _Environment = value; }
		}

		/// <summary>
		/// Write-only. The value goes to all three list panels and is not kept here.
		/// </summary>
		public EnvironmentManagerCommandPanel CommandPanel
		{
			set
			{
				this.BatchListEditorPanelTests.CommandPanel = value;
				this.BatchListEditorPanelActions.CommandPanel = value;
				this.BatchListEditorPanelBatchs.CommandPanel = value;
			}
		}

		/// <summary>
		/// Hidden before the designer code runs. DalsavioLoadComponent must follow
		/// InitializeComponent because it writes to the controls created there, replacing the
		/// designer's literal texts with localized ones. A failure in the styling block is logged
		/// and leaves the control usable with designer values.
		/// </summary>
		public BatchEditorMainPanel()
		{
			this.Visible = false;
			InitializeComponent();
			this.DalsavioLoadComponent();
			try
			{
				this.groupBoxContainer1._GradientColor1	= Colors._Control;
				this.groupBoxContainer1._GradientColor2	= Colors._ControlLightLight;
				this.groupBoxContainer1.Font			= Fonts._TitleMediumBold;
				this.groupBoxContainer1._FontBrush		= DalsaVio._Controls.Drawing.Brushes._HighLight;

				// Called only after both gradient colors, the font and the brush are assigned, so
				// the container works from the new values.
				this.groupBoxContainer1.RecalculateGradients();

				// Tells each list panel which statement class its entries are: tests, actions or
				// batches.
				this.BatchListEditorPanelTests.type		= typeof(UserDefinedTest);
				this.BatchListEditorPanelActions.type	= typeof(UserDefinedAction);
				this.BatchListEditorPanelBatchs.type	= typeof(Batch);
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
		}


		/// <summary>
		/// Overwrites the menu, group box and list panel texts set by the designer with strings
		/// looked up through Messages. Calling it again would simply reapply the same lookups.
		/// </summary>
		void DalsavioLoadComponent()
		{
			this.gradientPanel1.BackgroundGradientColor1	= Colors._BgGradientColor1;
			this.gradientPanel1.BackgroundGradientColor2	= Colors._BgGradientColor2;

			this.menuItemIFAND.Text							= Messages.GetString("__g_m_ifand__");
			this.menuItemIFOR.Text							= Messages.GetString("__g_m_ifor__");
			this.menuItemIFNOT.Text							= Messages.GetString("__g_m_ifnot__");
			this.menuItemAddStatement.Text					= Messages.GetString("__g_m_addstatement__");
			this.menuItemAddBuiltInTest.Text				= Messages.GetString("__g_m_addstatementtest__");
			this.menuItemAddUserDefinedTest.Text			= Messages.GetString("__g_m_addusertest__");
			this.menuItemAddBuiltInAction.Text				= Messages.GetString("__g_m_addstatementaction__");
			this.menuItemAddUserDefinedAction.Text			= Messages.GetString("__g_m_adduseraction__");

			this.menuItemRemove.Text						= Messages.GetString("__g_m_remove__");

			this.groupBox1.Label							= Messages.GetString("__g_groupbox_tests__");
			this.groupBox2.Label							= Messages.GetString("__g_groupbox_actions__");
			this.groupBox3.Label							= Messages.GetString("__g_groupbox_batchs__");

			this.BatchListEditorPanelTests.Label			= Messages.GetString("__g_desc_statementtest__");
			this.BatchListEditorPanelActions.Label			= Messages.GetString("__g_desc_statementaction__");
			this.BatchListEditorPanelBatchs.Label			= Messages.GetString("__g_desc_statementbatch__");
		}


		/// <summary>
		/// Releases the designer's component container, which owns imageList1, and then lets the
		/// base class dispose the child controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
			if(components != null)
				components.Dispose();
			}

			base.Dispose (disposing);
		}


		/// <summary>
		/// panel1 fills the control. splitterPanel1 splits groupBoxContainer1 (docked left, three
		/// group boxes, each hosting one list panel) from splitterPanel2. splitterPanel2 splits
		/// treeView1 from splitterPanel3, which holds the property grid above a gradient help panel
		/// with label1 (bold name) and label3 (description). Only the three IF items and Remove get
		/// Click handlers here; the four Add submenus are filled, handlers included, on each popup.
		/// imageList1 receives eight blank 16x16 bitmaps, covering the image indices 1 to 7 used
		/// when nodes are built.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BatchEditorMainPanel));
			this.contextMenuTreeView = new System.Windows.Forms.ContextMenu();
			this.menuItemAddStatement = new System.Windows.Forms.MenuItem();
			this.menuItemIFAND = new System.Windows.Forms.MenuItem();
			this.menuItemIFOR = new System.Windows.Forms.MenuItem();
			this.menuItemIFNOT = new System.Windows.Forms.MenuItem();
			this.menuItemsplitter1 = new System.Windows.Forms.MenuItem();
			this.menuItemAddBuiltInTest = new System.Windows.Forms.MenuItem();
			this.menuItemAddUserDefinedTest = new System.Windows.Forms.MenuItem();
			this.menuItemsplitter2 = new System.Windows.Forms.MenuItem();
			this.menuItemAddBuiltInAction = new System.Windows.Forms.MenuItem();
			this.menuItemAddUserDefinedAction = new System.Windows.Forms.MenuItem();
			this.menuItemsplitter3 = new System.Windows.Forms.MenuItem();
			this.menuItemRemove = new System.Windows.Forms.MenuItem();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.splitterPanel1 = new DalsaVio._Controls.SplitterPanel();
			this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
			this.staticImageList1 = new DalsaVio._Controls.StaticImageList();
			this.panel1 = new System.Windows.Forms.Panel();
			this.groupBox1 = new DalsaVio._Controls.GroupBox();
			this.BatchListEditorPanelTests = new DalsaVio.VelraBex.Plugins.BatchListEditorPanel();
			this.treeView1 = new DalsaVio._Controls.TreeViewEx();
			this.groupBox2 = new DalsaVio._Controls.GroupBox();
			this.BatchListEditorPanelActions = new DalsaVio.VelraBex.Plugins.BatchListEditorPanel();
			this.groupBox3 = new DalsaVio._Controls.GroupBox();
			this.BatchListEditorPanelBatchs = new DalsaVio.VelraBex.Plugins.BatchListEditorPanel();
			this.splitterPanel2 = new DalsaVio._Controls.SplitterPanel();
			this.splitterPanel3 = new DalsaVio._Controls.SplitterPanel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.propertyGridView1 = new DalsaVio._Controls.PropertyGridView();
			this.panel3 = new System.Windows.Forms.Panel();
			this.gradientPanel1 = new DalsaVio._Controls.GradientPanel();
			this.label3 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.splitterPanel1.SuspendLayout();
			this.groupBoxContainer1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.splitterPanel2.SuspendLayout();
			this.splitterPanel3.SuspendLayout();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.propertyGridView1)).BeginInit();
			this.panel3.SuspendLayout();
			this.gradientPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenuTreeView
			// 
			this.contextMenuTreeView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								 this.menuItemAddStatement,
																								 this.menuItemsplitter1,
																								 this.menuItemAddBuiltInTest,
																								 this.menuItemAddUserDefinedTest,
																								 this.menuItemsplitter2,
																								 this.menuItemAddBuiltInAction,
																								 this.menuItemAddUserDefinedAction,
																								 this.menuItemsplitter3,
																								 this.menuItemRemove});
			this.contextMenuTreeView.Popup += new System.EventHandler(this.contextMenu1_Popup);
			// 
			// menuItemAddStatement
			// 
			this.menuItemAddStatement.Index = 0;
			this.menuItemAddStatement.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								  this.menuItemIFAND,
																								  this.menuItemIFOR,
																								  this.menuItemIFNOT});
			this.menuItemAddStatement.Text = "Add Statement...";
			// 
			// menuItemIFAND
			// 
			this.menuItemIFAND.Index = 0;
			this.menuItemIFAND.Text = "IF AND";
			this.menuItemIFAND.Click += new System.EventHandler(this.menuItemIFAND_Click);
			// 
			// menuItemIFOR
			// 
			this.menuItemIFOR.Index = 1;
			this.menuItemIFOR.Text = "IF OR ";
			this.menuItemIFOR.Click += new System.EventHandler(this.menuItemIFOR_Click);
			// 
			// menuItemIFNOT
			// 
			this.menuItemIFNOT.Index = 2;
			this.menuItemIFNOT.Text = "IF NOT";
			this.menuItemIFNOT.Click += new System.EventHandler(this.menuItemIFNOT_Click);
			// 
			// menuItemsplitter1
			// 
			this.menuItemsplitter1.Index = 1;
			this.menuItemsplitter1.Text = "-";
			// 
			// menuItemAddBuiltInTest
			// 
			this.menuItemAddBuiltInTest.Index = 2;
			this.menuItemAddBuiltInTest.Text = "Add Built-In Test...";
			// 
			// menuItemAddUserDefinedTest
			// 
			this.menuItemAddUserDefinedTest.Index = 3;
			this.menuItemAddUserDefinedTest.Text = "Add User-Defined Test...";
			// 
			// menuItemsplitter2
			// 
			this.menuItemsplitter2.Index = 4;
			this.menuItemsplitter2.Text = "-";
			// 
			// menuItemAddBuiltInAction
			// 
			this.menuItemAddBuiltInAction.Index = 5;
			this.menuItemAddBuiltInAction.Text = "Add Built-In Action...";
			// 
			// menuItemAddUserDefinedAction
			// 
			this.menuItemAddUserDefinedAction.Index = 6;
			this.menuItemAddUserDefinedAction.Text = "Add User-Defined Action...";
			// 
			// menuItemsplitter3
			// 
			this.menuItemsplitter3.Index = 7;
			this.menuItemsplitter3.Text = "-";
			// 
			// menuItemRemove
			// 
			this.menuItemRemove.Index = 8;
			this.menuItemRemove.Text = "Remove";
			this.menuItemRemove.Click += new System.EventHandler(this.menuItemRemove_Click);
			// 
			// imageList1
			// 
			for (int i = 0; i < 8; i++) this.imageList1.Images.Add(new System.Drawing.Bitmap(16, 16));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "");
			this.imageList1.Images.SetKeyName(1, "");
			this.imageList1.Images.SetKeyName(2, "");
			this.imageList1.Images.SetKeyName(3, "");
			this.imageList1.Images.SetKeyName(4, "");
			this.imageList1.Images.SetKeyName(5, "");
			this.imageList1.Images.SetKeyName(6, "");
			this.imageList1.Images.SetKeyName(7, "");
			// 
			// splitterPanel1
			// 
			this.splitterPanel1.CommandControl = this.groupBoxContainer1;
			this.splitterPanel1.Controls.Add(this.splitterPanel2);
			this.splitterPanel1.Controls.Add(this.groupBoxContainer1);
			this.splitterPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitterPanel1.Location = new System.Drawing.Point(0, 0);
			this.splitterPanel1.MainControl = this.splitterPanel2;
			this.splitterPanel1.Name = "splitterPanel1";
			this.splitterPanel1.Size = new System.Drawing.Size(624, 496);
			this.splitterPanel1.SplitterSize = 6;
			this.splitterPanel1.TabIndex = 1;
			// 
			// groupBoxContainer1
			// 
			this.groupBoxContainer1.Controls.Add(this.groupBox1);
			this.groupBoxContainer1.Controls.Add(this.groupBox2);
			this.groupBoxContainer1.Controls.Add(this.groupBox3);
			this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Left;
			this.groupBoxContainer1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
																							  this.groupBox1,
																							  this.groupBox2,
																							  this.groupBox3});
			this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
			this.groupBoxContainer1.Name = "groupBoxContainer1";
			this.groupBoxContainer1.Size = new System.Drawing.Size(276, 496);
			this.groupBoxContainer1.TabIndex = 2;
			this.groupBoxContainer1.Text = "groupBoxContainer1";
			// 
			// staticImageList1
			// 
			this.staticImageList1.ImageSize = new System.Drawing.Size(16, 16);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.splitterPanel1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(624, 496);
			this.panel1.TabIndex = 4;
			// 
			// groupBox1
			// 
			this.groupBox1.Control = this.BatchListEditorPanelTests;
			this.groupBox1.Controls.Add(this.BatchListEditorPanelTests);
			this.groupBox1.ImageIndex = 77;
			this.groupBox1.Label = "Tests";
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(276, 163);
			this.groupBox1.TabIndex = 1;
			// 
			// BatchListEditorPanelTests
			// 
			this.BatchListEditorPanelTests.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.BatchListEditorPanelTests.BatchType = DalsaVio.VelraBex.Plugins.eBatchType.Test;
			this.BatchListEditorPanelTests.CommandPanel = null;
			this.BatchListEditorPanelTests.contextMenuTreeView = this.contextMenuTreeView;
			this.BatchListEditorPanelTests.DatabasePermission = DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EPermission.BatchControl;
			this.BatchListEditorPanelTests.ImageIndex = 77;
			this.BatchListEditorPanelTests.Label = "User-Defined Test";
			this.BatchListEditorPanelTests.Location = new System.Drawing.Point(3, 25);
			this.BatchListEditorPanelTests.Name = "BatchListEditorPanelTests";
			this.BatchListEditorPanelTests.Size = new System.Drawing.Size(270, 136);
			this.BatchListEditorPanelTests.statementEditor = this.treeView1;
			this.BatchListEditorPanelTests.TabIndex = 0;
			this.BatchListEditorPanelTests.RefreshBatch += new DalsaVio.VelraBex.Plugins.RefreshViewEventHandler(this.RefreshView);
			// 
			// treeView1
			// 
			this.treeView1.AllowDrop = true;
			this.treeView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.treeView1.ContextMenu = this.contextMenuTreeView;
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.treeView1.FullRowSelect = true;
			this.treeView1.HideSelection = false;
			this.treeView1.HotTracking = true;
			this.treeView1.ImageIndex = 0;
			this.treeView1.ImageList = this.imageList1;
			this.treeView1.Indent = 19;
			this.treeView1.ItemHeight = 16;
			this.treeView1.Location = new System.Drawing.Point(0, 0);
			this.treeView1.Name = "treeView1";
			this.treeView1.NodeBackColor = System.Drawing.Color.DarkBlue;
			this.treeView1.SelectedImageIndex = 0;
			this.treeView1.Size = new System.Drawing.Size(342, 290);
			this.treeView1.TabIndex = 0;
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			this.treeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseDown);
			this.treeView1.DragAllow += new DragDropEventHandler(this.treeView1_BeginDrag);
			this.treeView1.DragDropMove += new DDMove(this.treeView1_DragDropMove);
			this.treeView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView1_KeyDown);
			this.treeView1.DragDropCan += new DragDropEventHandler(this.treeView1_DragDropCan);
			// 
			// groupBox2
			// 
			this.groupBox2.Control = this.BatchListEditorPanelActions;
			this.groupBox2.Controls.Add(this.BatchListEditorPanelActions);
			this.groupBox2.ImageIndex = 209;
			this.groupBox2.Label = "Actions";
			this.groupBox2.Location = new System.Drawing.Point(0, 163);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(276, 163);
			this.groupBox2.TabIndex = 2;
			// 
			// BatchListEditorPanelActions
			// 
			this.BatchListEditorPanelActions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.BatchListEditorPanelActions.BatchType = DalsaVio.VelraBex.Plugins.eBatchType.Action;
			this.BatchListEditorPanelActions.CommandPanel = null;
			this.BatchListEditorPanelActions.contextMenuTreeView = this.contextMenuTreeView;
			this.BatchListEditorPanelActions.DatabasePermission = DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EPermission.BatchControl;
			this.BatchListEditorPanelActions.ImageIndex = 209;
			this.BatchListEditorPanelActions.Label = "User-Defined Action";
			this.BatchListEditorPanelActions.Location = new System.Drawing.Point(3, 25);
			this.BatchListEditorPanelActions.Name = "BatchListEditorPanelActions";
			this.BatchListEditorPanelActions.Size = new System.Drawing.Size(270, 136);
			this.BatchListEditorPanelActions.statementEditor = this.treeView1;
			this.BatchListEditorPanelActions.TabIndex = 0;
			this.BatchListEditorPanelActions.RefreshBatch += new DalsaVio.VelraBex.Plugins.RefreshViewEventHandler(this.RefreshView);
			// 
			// groupBox3
			// 
			this.groupBox3.Control = this.BatchListEditorPanelBatchs;
			this.groupBox3.Controls.Add(this.BatchListEditorPanelBatchs);
			this.groupBox3.ImageIndex = 213;
			this.groupBox3.Label = "Batches";
			this.groupBox3.Location = new System.Drawing.Point(0, 326);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(276, 170);
			this.groupBox3.TabIndex = 3;
			// 
			// BatchListEditorPanelBatchs
			// 
			this.BatchListEditorPanelBatchs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.BatchListEditorPanelBatchs.BatchType = DalsaVio.VelraBex.Plugins.eBatchType.Batch;
			this.BatchListEditorPanelBatchs.CommandPanel = null;
			this.BatchListEditorPanelBatchs.contextMenuTreeView = this.contextMenuTreeView;
			this.BatchListEditorPanelBatchs.DatabasePermission = DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EPermission.BatchControl;
			this.BatchListEditorPanelBatchs.ImageIndex = 213;
			this.BatchListEditorPanelBatchs.Label = "Batch";
			this.BatchListEditorPanelBatchs.Location = new System.Drawing.Point(3, 25);
			this.BatchListEditorPanelBatchs.Name = "BatchListEditorPanelBatchs";
			this.BatchListEditorPanelBatchs.Size = new System.Drawing.Size(270, 143);
			this.BatchListEditorPanelBatchs.statementEditor = this.treeView1;
			this.BatchListEditorPanelBatchs.TabIndex = 0;
			this.BatchListEditorPanelBatchs.RefreshBatch += new DalsaVio.VelraBex.Plugins.RefreshViewEventHandler(this.RefreshView);
			// 
			// splitterPanel2
			// 
			this.splitterPanel2.CommandControl = this.treeView1;
			this.splitterPanel2.Controls.Add(this.treeView1);
			this.splitterPanel2.Controls.Add(this.splitterPanel3);
			this.splitterPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitterPanel2.DockDirection = System.Windows.Forms.DockStyle.Bottom;
			this.splitterPanel2.Location = new System.Drawing.Point(282, 0);
			this.splitterPanel2.MainControl = this.splitterPanel3;
			this.splitterPanel2.Name = "splitterPanel2";
			this.splitterPanel2.Size = new System.Drawing.Size(342, 496);
			this.splitterPanel2.SplitterSize = 6;
			this.splitterPanel2.TabIndex = 2;
			// 
			// splitterPanel3
			// 
			this.splitterPanel3.CommandControl = this.panel2;
			this.splitterPanel3.Controls.Add(this.panel2);
			this.splitterPanel3.Controls.Add(this.panel3);
			this.splitterPanel3.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitterPanel3.DockDirection = System.Windows.Forms.DockStyle.Bottom;
			this.splitterPanel3.Location = new System.Drawing.Point(0, 296);
			this.splitterPanel3.MainControl = this.panel3;
			this.splitterPanel3.Name = "splitterPanel3";
			this.splitterPanel3.Size = new System.Drawing.Size(342, 200);
			this.splitterPanel3.SplitterSize = 6;
			this.splitterPanel3.TabIndex = 3;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.propertyGridView1);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
			this.panel2.Size = new System.Drawing.Size(342, 122);
			this.panel2.TabIndex = 2;
			// 
			// propertyGridView1
			// 
			this.propertyGridView1.AutoScroll = true;
			this.propertyGridView1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.propertyGridView1.Categories = new System.Collections.ArrayList();
			this.propertyGridView1.ColumnHeaderHeight = 0;
			this.propertyGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGridView1.ImageList = this.staticImageList1;
			this.propertyGridView1.Items = new System.Collections.ArrayList();
			this.propertyGridView1.Location = new System.Drawing.Point(3, 3);
			this.propertyGridView1.Module = ((long)(-1));
			this.propertyGridView1.Name = "propertyGridView1";
			this.propertyGridView1.Size = new System.Drawing.Size(336, 116);
			this.propertyGridView1.TabIndex = 0;
			this.propertyGridView1.ValueChanged += new DalsaVio._Controls.PropertyListViewChangedDelegate(this.propertyGridView1_ValueChanged);
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.gradientPanel1);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel3.Location = new System.Drawing.Point(0, 128);
			this.panel3.Name = "panel3";
			this.panel3.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.panel3.Size = new System.Drawing.Size(342, 72);
			this.panel3.TabIndex = 2;
			// 
			// gradientPanel1
			// 
			this.gradientPanel1.BackgroundGradientColor1 = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.gradientPanel1.BackgroundGradientColor2 = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(240)), ((System.Byte)(215)));
			this.gradientPanel1.BackgroundGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.gradientPanel1.Border = false;
			this.gradientPanel1.Controls.Add(this.label3);
			this.gradientPanel1.Controls.Add(this.label1);
			this.gradientPanel1.Controls.Add(this.label2);
			this.gradientPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gradientPanel1.Location = new System.Drawing.Point(0, 3);
			this.gradientPanel1.Name = "gradientPanel1";
			this.gradientPanel1.Size = new System.Drawing.Size(342, 69);
			this.gradientPanel1.TabIndex = 0;
			// 
			// label3
			// 
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.label3.BackColor = System.Drawing.Color.Transparent;
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label3.Location = new System.Drawing.Point(23, 21);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(316, 46);
			this.label3.TabIndex = 2;
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label1.Location = new System.Drawing.Point(3, 3);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(336, 17);
			this.label1.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label2.Location = new System.Drawing.Point(0, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(342, 69);
			this.label2.TabIndex = 0;
			// 
			// BatchEditorMainPanel
			// 
			this.Controls.Add(this.panel1);
			this.Name = "BatchEditorMainPanel";
			this.Size = new System.Drawing.Size(624, 496);
			this.splitterPanel1.ResumeLayout(false);
			this.groupBoxContainer1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.splitterPanel2.ResumeLayout(false);
			this.splitterPanel3.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.propertyGridView1)).EndInit();
			this.panel3.ResumeLayout(false);
			this.gradientPanel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#region UTILITIES

		/// <summary>
		/// Applies the licence check to the layout and then loads the domain. If the licence call
		/// throws, the group boxes, last_acces and the statements are all left as they were.
		/// </summary>
		public void ParentDomain(skDomain value, skPool pool)
		{
			Boolean acces = false;
			try
			{
				acces = TypeCore.Instance.isPermitLicenceAccess(eVersion.PREMIUM);

				this._ParentDomain = value;
				// Example: first call with access granted has last_acces false, so the boxes are
				// rebuilt with all three. A second granted call has equal values and access true,
				// so the rebuild is skipped. Every denied call rebuilds with only the Tests box.
				if (acces != last_acces || !acces)
				{
					this.groupBoxContainer1.GroupBoxes.Clear();
					this.groupBoxContainer1.Controls.Clear();
					this.groupBoxContainer1.GroupBoxes.Add(groupBox1);
					// The Actions and Batches boxes are offered only when the PREMIUM check
					// passes.
					if (acces)
					{
						this.groupBoxContainer1.GroupBoxes.Add(groupBox2);
						this.groupBoxContainer1.GroupBoxes.Add(groupBox3);
					}
					this.groupBoxContainer1.Refresh();
				}
				// Recorded before loading, so the next call compares against this result.
				last_acces = acces;
				this.UpdateStatements(this._ParentDomain, pool);
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
		}

		/// <summary>
		/// Builds the three reserved tests shared by all instances. C# runs the static field
		/// initializers below before this body, so the objects exist even though they are declared
		/// later. Default test tree: _DefaultTest, then IF AND, then a check_true test. Any
		/// exception is logged, and the reserved tests stay partly built.
		/// </summary>
		static BatchEditorMainPanel()
		{
			try
			{
				// Parent links are set by hand, and each child is also added to its parent's
				// Children, so both directions agree.
				_IFAnd.Parent = _DefaultTest;
				_IFAnd.Type = eKeyWord.ifand;
				_DefaultTest.Children.Add(_IFAnd);

				_TestTrue.Parent = _IFAnd;
				_TestTrue.Type = skStatement.eCheck.check_true;
				_IFAnd.Children.Add(_TestTrue);

				// The name is looked up through Messages, with the key itself as the text passed.
				_DefaultTest.Name = Messages.GetString("(true)");
				_DefaultTest.Guid = ReservedGuid.DEFAULT_TEST_GUID;

				DoConnectedTest();
				DoDisconnectedTest();
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
		}

		/// <summary>
		/// Connected test tree: _ConnectedTest, then a new IF AND keyword, then a check_connection
		/// test. The keyword is local, so this tree shares no node with the default test.
		/// </summary>
		static void DoConnectedTest()
		{
			KeyWord kw						= new KeyWord();

			_TestConnected.Parent			= kw;
			_TestConnected.Type				= skStatement.eCheck.check_connection;
			kw.Parent						= _ConnectedTest;
			kw.Type							= eKeyWord.ifand;
			_ConnectedTest.Children.Add(kw);
			kw.Children.Add(_TestConnected);
			_ConnectedTest.Name				= Messages.GetString("(connected)");
			_ConnectedTest.Guid				= ReservedGuid.CONNECTED_TEST_GUID;
		}

		/// <summary>
		/// The same check_connection check as the connected test, inverted by the IF NOT keyword
		/// above it.
		/// </summary>
		static void DoDisconnectedTest()
		{
			KeyWord kw						= new KeyWord();

			_TestDisconnected.Parent		= kw;
			_TestDisconnected.Type			= skStatement.eCheck.check_connection;
			kw.Parent						= _DisconnectedTest;
			// ifnot here is the only difference from the connected test's structure.
			kw.Type							= eKeyWord.ifnot;
			_DisconnectedTest.Children.Add(kw);
			kw.Children.Add(_TestDisconnected);
			_DisconnectedTest.Name			= Messages.GetString("(disconnected)");
			// Reserved Guid, so references such as DummyTest.TestReferenceGuid can point at this
			// test.
			_DisconnectedTest.Guid			= ReservedGuid.DISCONNECTED_TEST_GUID;
		}

		/// <summary>
		/// Public and static, so every panel instance puts the same three objects into
		/// TypeCore.Instance.UserDefinedTests.
		/// </summary>
		public static UserDefinedTest _DefaultTest			= new UserDefinedTest();
		public static UserDefinedTest _ConnectedTest		= new UserDefinedTest();
		public static UserDefinedTest _DisconnectedTest		= new UserDefinedTest();
		/// <summary>
		/// Used only inside the default test tree.
		/// </summary>
		static KeyWord	_IFAnd								= new KeyWord();
		static TestTrue _TestTrue							= new TestTrue();
		static TestTrue	_TestConnected						= new TestTrue();
		static TestTrue _TestDisconnected					= new TestTrue();

		/// <summary>
		/// Returns at once for a null domain, leaving the panels and TypeCore lists untouched.
		/// Otherwise each list panel gets the matching domain collection and the domain itself. The
		/// three TypeCore lists are then rebuilt from the domain, plus the pool when the domain is
		/// an skEnvironment, and sorted. Those lists later fill the user-defined submenus.
		/// </summary>
		void UpdateStatements(skDomain domain, skPool pool)
		{
			try
			{
				if (domain == null) return;
				BatchListEditorPanelTests.CurrentCollection		= domain.UserDefinedTests;
				BatchListEditorPanelTests.ParentDomain			= domain;

				BatchListEditorPanelActions.CurrentCollection	= domain.UserDefinedActions;
				BatchListEditorPanelActions.ParentDomain		= domain;

				BatchListEditorPanelBatchs.CurrentCollection	= domain.UserDefinedBatchs;
				BatchListEditorPanelBatchs.ParentDomain			= domain;

				// Cleared first so the three reserved tests are added again, ahead of the domain's
				// own tests, on every call.
				TypeCore.Instance.UserDefinedTests.Clear();
				TypeCore.Instance.UserDefinedTests.Add(_DefaultTest);
				TypeCore.Instance.UserDefinedTests.Add(_ConnectedTest);
				TypeCore.Instance.UserDefinedTests.Add(_DisconnectedTest);
				TypeCore.Instance.UserDefinedTests.Concat(domain.UserDefinedTests);

				// Actions and batches have no reserved entries, so they are taken straight from
				// the domain.
				TypeCore.Instance.UserDefinedActions.CloneFrom(domain.UserDefinedActions);

				TypeCore.Instance.UserDefinedBatchs.CloneFrom(domain.UserDefinedBatchs);


				// Pool entries are merged in only for an environment domain with a non-null pool.
				if (domain is skEnvironment && pool != null)
				{
					TypeCore.Instance.UserDefinedTests.Concat(pool.UserDefinedTests);
					TypeCore.Instance.UserDefinedActions.Concat(pool.UserDefinedActions);
					TypeCore.Instance.UserDefinedBatchs.Concat(pool.UserDefinedBatchs);
				}

				// Sorted last, so reserved, domain and pool entries end up in one order.
				TypeCore.Instance.UserDefinedTests.Sort();
				TypeCore.Instance.UserDefinedActions.Sort();
				TypeCore.Instance.UserDefinedBatchs.Sort();

			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }

		}

		/// <summary>
		/// Root statement of the tree. Only RefreshView sets it, from the statement passed by a
		/// list panel.
		/// </summary>
		Statement _CurrentStatement		= null;
		/// <summary>
		/// Resolves the statement that menu actions work on. With no selected node it falls back to
		/// the root, so adding an IF AND with nothing selected appends to the root. A selected node
		/// whose Tag is not a Statement yields null.
		/// </summary>
		Statement	GetCurrent()
		{
			try
			{
				if (this.treeView1 == null || this.treeView1.Nodes == null) return null;
				if (this.treeView1.SelectedNode == null) return _CurrentStatement;
				if (!(this.treeView1.SelectedNode.Tag is Statement)) return null;
				return (Statement) this.treeView1.SelectedNode.Tag;
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
			return null;
		}

		/// <summary>
		/// For the root it returns the root itself. Otherwise it returns the current statement's
		/// parent, or null when that parent is not a Statement.
		/// </summary>
		Statement GetParent()
		{
			try
			{
				Statement current = GetCurrent();
				if (current == null) return null;
				if (current == _CurrentStatement) return _CurrentStatement;
				return current.Parent as Statement;
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
			return null;
		}

		/// <summary>
		/// Creates a keyword, links it both ways under parent and returns it so callers can find
		/// its node after the rebuild. Returns null for a null or empty name, a null parent or null
		/// Children.
		/// </summary>
		KeyWord	AddKeyWord(Statement parent, eKeyWord type, String name)
		{
			try
			{
				if (name == null || name.Length <= 0 || parent == null || parent.Children == null) return null;
				KeyWord kw = new KeyWord();
				kw.Parent = parent;
				kw.Name = name;
				kw.Type = type;
				parent.Children.Add(kw);
				return kw;
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
			return null;
		}

		/// <summary>
		/// The refresh in finally runs on every path, including the early returns and a declined
		/// confirmation.
		/// </summary>
		void RemoveStatement(skStatementCollection collection)
		{
			try
			{
				if (collection == null) return;
				Statement current = GetCurrent();
				if (current == null) return;
				// CanRemoveStatement is true for any non-null statement, so the Yes/No question is
				// the effective gate.
				if (!CanRemoveStatement(current) || MessageBoxes.ShowQuestionYesNo(this, Messages.GetString("Remove selected item(s) ?")) != DialogResult.Yes) return;
				// The root has no Statement parent, so it is never removed here.
				if (current.Parent == null || !(current.Parent is Statement)) return;
				Statement parent = current.Parent as Statement;
				if (parent == null || parent.Children == null) return;
				// Removed from both the collection and the parent's Children, and then unlinked,
				// so nothing keeps pointing back to the tree.
				collection.Remove(current);
				parent.Children.Remove(current);
				current.Parent = null;
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
			finally { this.RefreshView(this._CurrentCollection, this._CurrentStatement, this.treeView1, this.contextMenuTreeView, this); }
		}

		#region CONTEXT MENU
		/// <summary>
		/// Adds an IF AND keyword under the current statement, then rebuilds the tree and moves the
		/// selection to the new node.
		/// </summary>
		private void menuItemIFAND_Click(object sender, EventArgs e)
		{
			KeyWord kw = null;
			try
			{
				kw = this.AddKeyWord(GetCurrent(), eKeyWord.ifand, "IF AND");
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
			finally 
			{ 
				this.RefreshView(this._CurrentCollection, this._CurrentStatement, this.treeView1, this.contextMenuTreeView, this);
				// The keyword was appended, so after the rebuild it is the last child of the
				// restored selection. When that does not match, the last child of the root node is
				// tried, which covers adding to the root with nothing selected.
				if (this.treeView1.SelectedNode != null && this.treeView1.SelectedNode.Nodes.Count > 0 && this.treeView1.SelectedNode.Nodes[this.treeView1.SelectedNode.Nodes.Count-1].Tag == kw)
					this.treeView1.SelectedNode = this.treeView1.SelectedNode.Nodes[this.treeView1.SelectedNode.Nodes.Count-1];
				else if (this.treeView1.Nodes[0] != null && this.treeView1.Nodes[0].Nodes.Count > 0 && this.treeView1.Nodes[0].Nodes[this.treeView1.Nodes[0].Nodes.Count-1].Tag == kw)
					this.treeView1.SelectedNode = this.treeView1.Nodes[0].Nodes[this.treeView1.Nodes[0].Nodes.Count-1];
			}
		}

		/// <summary>
		/// Same flow as the IF AND item, with an ifor keyword.
		/// </summary>
		private void menuItemIFOR_Click(object sender, EventArgs e)
		{
			KeyWord kw = null;
			try
			{
				kw = this.AddKeyWord(GetCurrent(), eKeyWord.ifor, "IF OR");
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
			finally 
			{ 
				this.RefreshView(this._CurrentCollection, this._CurrentStatement, this.treeView1, this.contextMenuTreeView, this);
				if (this.treeView1.SelectedNode != null && this.treeView1.SelectedNode.Nodes.Count > 0 && this.treeView1.SelectedNode.Nodes[this.treeView1.SelectedNode.Nodes.Count-1].Tag == kw)
					this.treeView1.SelectedNode = this.treeView1.SelectedNode.Nodes[this.treeView1.SelectedNode.Nodes.Count-1];
				else if (this.treeView1.Nodes[0] != null && this.treeView1.Nodes[0].Nodes.Count > 0 && this.treeView1.Nodes[0].Nodes[this.treeView1.Nodes[0].Nodes.Count-1].Tag == kw)
					this.treeView1.SelectedNode = this.treeView1.Nodes[0].Nodes[this.treeView1.Nodes[0].Nodes.Count-1];
			}
		}

		/// <summary>
		/// Same flow as the IF AND item, with an ifnot keyword.
		/// </summary>
		private void menuItemIFNOT_Click(object sender, EventArgs e)
		{
			KeyWord kw = null;
			try
			{
				kw = this.AddKeyWord(GetCurrent(), eKeyWord.ifnot, "IF NOT");
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
			finally 
			{ 
				this.RefreshView(this._CurrentCollection, this._CurrentStatement, this.treeView1, this.contextMenuTreeView, this);
				if (this.treeView1.SelectedNode != null && this.treeView1.SelectedNode.Nodes.Count > 0 && this.treeView1.SelectedNode.Nodes[this.treeView1.SelectedNode.Nodes.Count-1].Tag == kw)
					this.treeView1.SelectedNode = this.treeView1.SelectedNode.Nodes[this.treeView1.SelectedNode.Nodes.Count-1];
				else if (this.treeView1.Nodes[0] != null && this.treeView1.Nodes[0].Nodes.Count > 0 && this.treeView1.Nodes[0].Nodes[this.treeView1.Nodes[0].Nodes.Count-1].Tag == kw)
					this.treeView1.SelectedNode = this.treeView1.Nodes[0].Nodes[this.treeView1.Nodes[0].Nodes.Count-1];
			}
		}

		/// <summary>
		/// Removal always goes through the collection stored by the last RefreshView.
		/// </summary>
		private void menuItemRemove_Click(object sender, EventArgs e)
		{
			try
			{
				RemoveStatement(this._CurrentCollection);
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
		}

		/// <summary>
		/// Returns the prototype statement attached to a submenu item by BuildTestMenuItems. A
		/// plain MenuItem, or a group header whose Tag is the string "group", yields null, so the
		/// Add handlers do nothing for them.
		/// </summary>
		Object GetMenuItemTag(Object sender)
		{
			try
			{
				if (sender is MenuItem)
				{
					MenuItemEx mnu = sender as MenuItemEx;
					if (mnu != null && mnu.Tag is Statement)
						return mnu.Tag as Statement;
				}
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
			return null;
		}

		/// <summary>
		/// Builds a fresh instance of the prototype's runtime type with its parameterless
		/// constructor and copies only Type. It is appended to the current statement. If current is
		/// null, the Children access throws and is logged; the refresh in finally still runs.
		/// </summary>
		private void menuItemAddBuiltInTest_Click(object sender, EventArgs e)
		{
			Test test = null;

			try
			{
				Statement current = GetCurrent();

				Test orig = GetMenuItemTag(sender) as Test;
				if (orig == null) return;

				test = Activator.CreateInstance(orig.GetType()) as Test;
				if (test == null) return;

				test.Type				= orig.Type;
				test.Parent				= current;
				current.Children.Add(test);
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
			finally 
			{ 
				this.RefreshView(this._CurrentCollection, this._CurrentStatement, this.treeView1, this.contextMenuTreeView, this);
				if (this.treeView1.SelectedNode != null && this.treeView1.SelectedNode.Nodes.Count > 0 && this.treeView1.SelectedNode.Nodes[this.treeView1.SelectedNode.Nodes.Count-1].Tag == test)
					this.treeView1.SelectedNode = this.treeView1.SelectedNode.Nodes[this.treeView1.SelectedNode.Nodes.Count-1];
				else if (this.treeView1.Nodes[0] != null && this.treeView1.Nodes[0].Nodes.Count > 0 && this.treeView1.Nodes[0].Nodes[this.treeView1.Nodes[0].Nodes.Count-1].Tag == test)
					this.treeView1.SelectedNode = this.treeView1.Nodes[0].Nodes[this.treeView1.Nodes[0].Nodes.Count-1];
			
			}
		}

		/// <summary>
		/// A user-defined test is not copied. A DummyTest with the same Type refers to it through
		/// TestReferenceGuid instead.
		/// </summary>
		private void menuItemAddUserDefinedTest_Click(object sender, EventArgs e)
		{
			DummyTest dt = null;
		
			try
			{
				Statement current = GetCurrent();

				UserDefinedTest orig = GetMenuItemTag(sender) as UserDefinedTest;
				if (orig == null) return;

				dt = new DummyTest();
				dt.Type					= orig.Type;
				dt.TestReferenceGuid	= orig.Guid;
				dt.Parent				= current;
				current.Children.Add(dt);
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
			finally 
			{ 
				this.RefreshView(this._CurrentCollection, this._CurrentStatement, this.treeView1, this.contextMenuTreeView, this);
				if (this.treeView1.SelectedNode != null && this.treeView1.SelectedNode.Nodes.Count > 0 && this.treeView1.SelectedNode.Nodes[this.treeView1.SelectedNode.Nodes.Count-1].Tag == dt)
					this.treeView1.SelectedNode = this.treeView1.SelectedNode.Nodes[this.treeView1.SelectedNode.Nodes.Count-1];
				else if (this.treeView1.Nodes[0] != null && this.treeView1.Nodes[0].Nodes.Count > 0 && this.treeView1.Nodes[0].Nodes[this.treeView1.Nodes[0].Nodes.Count-1].Tag == dt)
					this.treeView1.SelectedNode = this.treeView1.Nodes[0].Nodes[this.treeView1.Nodes[0].Nodes.Count-1];
			
			}
		}

		/// <summary>
		/// Same flow as adding a built-in test, for actions: new instance of the prototype's type,
		/// Type copied, appended under the current statement.
		/// </summary>
		private void menuItemAddBuiltInAction_Click(object sender, EventArgs e)
		{
			Action action = null;

			try
			{
				Statement current = GetCurrent();

				Action orig = GetMenuItemTag(sender) as Action;
				if (orig == null) return;

				action = Activator.CreateInstance(orig.GetType()) as Action;
				if (action == null) return;

				action.Type				= orig.Type;
				action.Parent			= current;
				current.Children.Add(action);
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
			finally 
			{ 
				this.RefreshView(this._CurrentCollection, this._CurrentStatement, this.treeView1, this.contextMenuTreeView, this);
				if (this.treeView1.SelectedNode != null && this.treeView1.SelectedNode.Nodes.Count > 0 && this.treeView1.SelectedNode.Nodes[this.treeView1.SelectedNode.Nodes.Count-1].Tag == action)
					this.treeView1.SelectedNode = this.treeView1.SelectedNode.Nodes[this.treeView1.SelectedNode.Nodes.Count-1];
				else if (this.treeView1.Nodes[0] != null && this.treeView1.Nodes[0].Nodes.Count > 0 && this.treeView1.Nodes[0].Nodes[this.treeView1.Nodes[0].Nodes.Count-1].Tag == action)
					this.treeView1.SelectedNode = this.treeView1.Nodes[0].Nodes[this.treeView1.Nodes[0].Nodes.Count-1];
			}
		}

		/// <summary>
		/// A user-defined action is referenced through a DummyAction carrying its Guid, not copied.
		/// </summary>
		private void menuItemAddUserDefinedAction_Click(object sender, EventArgs e)
		{
			DummyAction da = null;
		
			try
			{
				Statement current = GetCurrent();

				UserDefinedAction orig = GetMenuItemTag(sender) as UserDefinedAction;
				if (orig == null) return;

				da = new DummyAction();
				da.Type						= orig.Type;
				da.ActionReferenceGuid		= orig.Guid;
				da.Parent					= current;
				current.Children.Add(da);
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
			finally 
			{ 
				this.RefreshView(this._CurrentCollection, this._CurrentStatement, this.treeView1, this.contextMenuTreeView, this);
				if (this.treeView1.SelectedNode != null && this.treeView1.SelectedNode.Nodes.Count > 0 && this.treeView1.SelectedNode.Nodes[this.treeView1.SelectedNode.Nodes.Count-1].Tag == da)
					this.treeView1.SelectedNode = this.treeView1.SelectedNode.Nodes[this.treeView1.SelectedNode.Nodes.Count-1];
				else if (this.treeView1.Nodes[0] != null && this.treeView1.Nodes[0].Nodes.Count > 0 && this.treeView1.Nodes[0].Nodes[this.treeView1.Nodes[0].Nodes.Count-1].Tag == da)
					this.treeView1.SelectedNode = this.treeView1.Nodes[0].Nodes[this.treeView1.Nodes[0].Nodes.Count-1];
			
			}
		}
		#endregion

		/// <summary>
		/// Mouse-down handling is delegated to QuickLaunchCommandPanel.TreeViewMouseDown, with null
		/// as its third argument.
		/// </summary>
		private void treeView1_MouseDown(object sender, MouseEventArgs e)
		{
			try
			{
				QuickLaunchCommandPanel.TreeViewMouseDown(sender as TreeView, e, null);
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
		}

		/// <summary>
		/// Refills one Add submenu from a statement list; it serves for actions as well as tests.
		/// Without PREMIUM access only TestGroupAD and UserDefinedTest entries are listed. Each
		/// entry becomes a MenuItemEx tagged with the statement and wired to the given handler.
		/// </summary>
		void BuildTestMenuItems(MenuItem item, skStatementCollection statements, EventHandler AddTestHandler)
		{
			try
			{
				if (item == null || item.MenuItems == null || statements == null || AddTestHandler == null) return;

				string[] splitter					= {"~"};
				Boolean acces						= TypeCore.Instance.isPermitLicenceAccess(eVersion.PREMIUM);

				item.MenuItems.Clear();
				Dictionary<String, MenuItemEx> group	= new Dictionary<String, MenuItemEx>();

				foreach (skStatement statement in statements)
				{
					if (acces || statement is TestGroupAD || statement is UserDefinedTest)
					{
						// Splits on the first "~" only. "Camera~Exposure" becomes item "Exposure"
						// under group "Camera", "A~B~C" becomes item "B~C" under "A", and a name
						// without "~" stays a top-level item.
						String[] names	= statement.Name.Split(splitter , 2, StringSplitOptions.None);
						if (names.Length == 2)
						{
							MenuItemEx groupmnu;
							// One header per prefix. Later entries with the same prefix join the
							// header created for the first one.
							if (group.ContainsKey(names[0]))
								groupmnu	= group[names[0]];
							else
							{
								groupmnu	= new MenuItemEx(names[0], "group");
								item.MenuItems.Add(groupmnu);
								group[names[0]] = groupmnu;
							}
							MenuItemEx mnu	= new MenuItemEx(names[1], statement);
							mnu.Click		+= AddTestHandler;
							groupmnu.MenuItems.Add(mnu);
						}
						else
						{
							MenuItemEx mnu	= new MenuItemEx(statement.Name, statement);
							mnu.Click		+= AddTestHandler;
							item.MenuItems.Add(mnu);
						}
					}
				}
				// The dictionary is only needed while building. The headers themselves stay in the
				// menu.
				group.Clear();

			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
		}

		/// <summary>
		/// First step of every popup, so enabling starts from a clean state and later sets Visible
		/// from Enabled.
		/// </summary>
		void DisableAllMenuItems()
		{
			try
			{
				this.menuItemAddStatement.Enabled				= false;
				this.menuItemIFAND.Enabled						= false;
				this.menuItemIFNOT.Enabled						= false;
				this.menuItemIFOR.Enabled						= false;
				this.menuItemAddBuiltInTest.Enabled				= false;
				this.menuItemAddUserDefinedTest.Enabled			= false;
				this.menuItemAddBuiltInAction.Enabled			= false;
				this.menuItemAddUserDefinedAction.Enabled		= false;
				this.menuItemRemove.Enabled						= false;
				this.menuItemsplitter1.Enabled					= false;
				this.menuItemsplitter2.Enabled					= false;
				this.menuItemsplitter3.Enabled					= false;
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
		}

		/// <summary>
		/// Only a null statement is refused. Any other statement counts as removable.
		/// </summary>
		bool CanRemoveStatement(Statement statement)
		{
			try
			{
				if (statement == null) return false;
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
			return true;
		}

		/// <summary>
		/// Enables items for a user-defined test tree. An empty root allows only keywords, so a
		/// test tree always starts with one keyword. A keyword allows keywords and tests. Remove is
		/// offered for keywords and for tests that are not UserDefinedTest, so the root itself
		/// stays.
		/// </summary>
		private void BuildUserDefinedTestMenu(Statement parent, Statement current)
		{
			try
			{
				if (parent == null || current == null) return;
				if (current is UserDefinedTest && current.Children != null && current.Children.Count <= 0)
				{
					this.menuItemAddStatement.Enabled				= true;
					this.menuItemIFAND.Enabled						= true;
					this.menuItemIFNOT.Enabled						= true;
					this.menuItemIFOR.Enabled						= true;
				}

				if (current is KeyWord)
				{
					this.menuItemAddStatement.Enabled				= true;
					this.menuItemIFAND.Enabled						= true;
					this.menuItemIFNOT.Enabled						= true;
					this.menuItemIFOR.Enabled						= true;
					this.menuItemsplitter1.Enabled					= true;
					this.menuItemAddBuiltInTest.Enabled				= true;
					this.menuItemAddUserDefinedTest.Enabled			= true;
					if (current != parent)
						this.menuItemsplitter2.Enabled					= true;
				}
				if ((current is Test && !(current is UserDefinedTest)) || current is KeyWord) 
					menuItemRemove.Enabled = CanRemoveStatement(current);
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
		}

		/// <summary>
		/// Only the UserDefinedAction root accepts new actions. Actions other than a
		/// UserDefinedAction can be removed.
		/// </summary>
		private void BuildUserDefinedActionMenu(Statement parent, Statement current)
		{
			try
			{
				if (parent == null || current == null) return;
				if (current is UserDefinedAction)
				{
					this.menuItemAddBuiltInAction.Enabled			= true;
					this.menuItemAddUserDefinedAction.Enabled		= true;
					if (current != null && current != parent && !(current is Result))
						this.menuItemsplitter3.Enabled					= true;
				}

				if (current is Action && !(current is UserDefinedAction)) menuItemRemove.Enabled = CanRemoveStatement(current);
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
		}
		
		/// <summary>
		/// Enables items for a batch tree by the kind of selected statement: empty batch, keyword
		/// or Result.
		/// </summary>
		private void BuildBatchMenu(Statement parent, Statement current)
		{
			try
			{
				if (parent == null || current == null) return;
				//If this is a batch, only add statement
				if (current is Batch)
				{
					//Add statement can only if the batch haven't childre
					if (current.Children != null && current.Children.Count <= 0)
					{
						this.menuItemAddStatement.Enabled			= true;
						this.menuItemIFAND.Enabled					= true;
						this.menuItemIFNOT.Enabled					= true;
						this.menuItemIFOR.Enabled					= true;
					}
				}
				//If this is a keyword, you can add anything and remove selected elements
				else if (current is KeyWord)
				{
					this.menuItemAddStatement.Enabled				= true;
					this.menuItemIFAND.Enabled						= true;
					this.menuItemIFNOT.Enabled						= true;
					this.menuItemIFOR.Enabled						= true;
					this.menuItemsplitter1.Enabled					= true;
					this.menuItemAddBuiltInTest.Enabled				= true;
					this.menuItemAddUserDefinedTest.Enabled			= true;
					if (current != parent && !(current is Result))
						this.menuItemsplitter2.Enabled					= true;
				}
				//If this is the result you can only add action
				else if (current is Result)
				{
					this.menuItemAddBuiltInAction.Enabled			= true;
					this.menuItemAddUserDefinedAction.Enabled		= true;
					if (current != parent && !(current is Result))
						this.menuItemsplitter3.Enabled					= true;
				}
				if ((current is Action && !(current is UserDefinedAction)) || (current is Test && !(current is UserDefinedTest)) || current is KeyWord)
				{
					if (!(current is Result))
						menuItemRemove.Enabled = CanRemoveStatement(current);
				}
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
		}

		/// <summary>
		/// Chooses a menu builder by the root kind, with the root as parent and the selection as
		/// current. Afterwards each top-level item is shown only if enabled. With no root it
		/// returns before that step.
		/// </summary>
		void contextMenu1_Popup()
		{
			try
			{
				if (_CurrentStatement == null) return;

				Statement current			= this.GetCurrent();
				//If this is a user-defined test
				if (_CurrentStatement is UserDefinedTest)
					this.BuildUserDefinedTestMenu(_CurrentStatement, current);
				else if (_CurrentStatement is UserDefinedAction)
					this.BuildUserDefinedActionMenu(_CurrentStatement, current);
				else if (_CurrentStatement is Batch)
					this.BuildBatchMenu(_CurrentStatement, current);

				foreach (MenuItem mnu in contextMenuTreeView.MenuItems)
					mnu.Visible = mnu.Enabled;
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
		}
		
		/// <summary>
		/// Order matters. Everything is disabled, then enabled by context, then the four Add
		/// submenus are refilled from the built-in lists and the current TypeCore lists. Refilling
		/// does not change the Enabled state just set.
		/// </summary>
		private void contextMenu1_Popup(object sender, EventArgs e)
		{
			try
			{
				this.DisableAllMenuItems();
				this.contextMenu1_Popup();
				//Fill Built-In Test menu
				this.BuildTestMenuItems(this.menuItemAddBuiltInTest, Test.BuiltInTests, new EventHandler(this.menuItemAddBuiltInTest_Click));
				//Fill User-Defined Test menu
				this.BuildTestMenuItems(this.menuItemAddUserDefinedTest, TypeCore.Instance.UserDefinedTests, new EventHandler(this.menuItemAddUserDefinedTest_Click));
				//Fill Built-In Action menu
				this.BuildTestMenuItems(this.menuItemAddBuiltInAction, Action.BuiltInActions, new EventHandler(this.menuItemAddBuiltInAction_Click));
				//Fill User-Defined Action menu
				this.BuildTestMenuItems(this.menuItemAddUserDefinedAction, TypeCore.Instance.UserDefinedActions, new EventHandler(this.menuItemAddUserDefinedAction_Click));
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
		}

		#endregion

		#region TREEVIEW
		/// <summary>
		/// The grid is locked unless the root is DB_LOADED, so properties can only be edited on
		/// loaded statements.
		/// </summary>
		void RefreshPropertyWindow(Object value)
		{
			try
			{
				this.propertyGridView1.Object		= value;
				this.propertyGridView1.Locked		= !CanRemoveBatch(_CurrentStatement);
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
		}

		/// <summary>
		/// Re-entrant calls made while a rebuild is running return at once. This covers calls
		/// raised by Unselect or selection changes during the rebuild.
		/// </summary>
		Boolean	_refreshing = false;
		/// <summary>
		/// When sender is one of the list panels, the other two are unselected. The collection and
		/// root are stored, the grid is cleared and the scroll positions are saved. The tree is
		/// then cleared and rebuilt. The finally block always reselects and ends the update on
		/// treeView1, even when control is not a TreeView.
		/// </summary>
		void RefreshView(skStatementCollection currentcollection, skStatement currentstatement, Control control, System.Windows.Forms.ContextMenu menu, Object sender)
		{
			if (this._refreshing) return;
			try
			{
				this._refreshing = true;
				if (sender == this.BatchListEditorPanelTests)
				{
					this.BatchListEditorPanelActions.Unselect();
					this.BatchListEditorPanelBatchs.Unselect();
				}
				else if (sender == this.BatchListEditorPanelActions)
				{
					this.BatchListEditorPanelTests.Unselect();
					this.BatchListEditorPanelBatchs.Unselect();
				}
				else if (sender == this.BatchListEditorPanelBatchs)
				{
					this.BatchListEditorPanelTests.Unselect();
					this.BatchListEditorPanelActions.Unselect();
				}

				TreeView treeview					= control as TreeView;
				if (treeview == null) return;

				this._CurrentCollection			= currentcollection;
				this._CurrentStatement				= currentstatement as Statement;

				this.RefreshPropertyWindow(null);
				if (treeview == null) return;

				// Bar codes 1 (vertical) and 0 (horizontal) as in the Win32 scroll bar API.
				// EndBuildTree restores these positions.
				_VScrollPosition						= DalsaVio._Utils.Win32.GetScrollPos(this.treeView1.Handle.ToInt32(),1);
				_HScrollPosition						= DalsaVio._Utils.Win32.GetScrollPos(this.treeView1.Handle.ToInt32(),0);

				Statement previous					= BeginBuildTree(treeview);

				// An empty previous selection keeps the older _Selected, so the last known
				// selection survives a rebuild started with nothing selected.
				if (previous != null) this._Selected = previous;

				if (_CurrentStatement != null) BuildTree(_CurrentStatement, treeview, menu);
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
			finally
			{
				EndBuildTree(this.treeView1, this._Selected);
				this._refreshing = false;
			}


		}

		/// <summary>
		/// Adds "Result True" (image 6) and "Result False" (image 7) after the batch's own
		/// children, tagged with root.True and root.False, each with its children expanded below.
		/// </summary>
		static void BuildBatchresults(TreeNode rootnode, Batch root)
		{
			try
			{
				if (rootnode == null || rootnode.Nodes == null || root == null) return;
				TreeNode trueNode            = new TreeNode(Messages.GetString("Result True"), 6, 6);
				trueNode.Tag                 = root.True;
				rootnode.Nodes.Add(trueNode);
				DeployStatements(((Statement) root.True).Children, trueNode.Nodes);

				TreeNode falseNode            = new TreeNode(Messages.GetString("Result False"), 7, 7);
				falseNode.Tag				  = root.False;
				rootnode.Nodes.Add(falseNode);
				DeployStatements(((Statement) root.False).Children, falseNode.Nodes);
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
		}

        /// <summary>
        /// One root node per rebuild. The image index is 5 for a batch, 2 for a user-defined test,
        /// 4 for a user-defined action and -1 otherwise. A failure while deploying children is
        /// logged, and the root node is still added.
        /// </summary>
        static void BuildTree(Statement root, TreeView treeview, System.Windows.Forms.ContextMenu menu)
        {
            try
            {
                if (treeview == null || treeview.Nodes == null || root == null) return;
                int   img               = -1;
                if (root is Batch) img = 5;
                else if (root is UserDefinedTest) img   = 2;
                else if (root is UserDefinedAction) img = 4;

                TreeNode node           = new TreeNode(root.Label, img, img);
                node.Tag                = root;
                try
                {
                    // BeginBuildTree removed the menu, so only a DB_LOADED root gets it back.
                    // Unloaded roots have no context menu.
                    if (CanRemoveBatch(root)) treeview.ContextMenu = menu;
                    DeployStatements(root.Children, node.Nodes);
                }
                catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
                if (root is Batch)
                    BuildBatchresults(node, root as Batch);
                treeview.Nodes.Add(node);
            }
            catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
        }

        /// <summary>
        /// Pairs with EndBuildTree: detaches the menu, calls BeginUpdate, and remembers the
        /// selected Statement before clearing the selection and all nodes. Returns null when
        /// nothing was selected.
        /// </summary>
        static Statement BeginBuildTree(TreeView treeview)
		{
			Statement selected	= null;
			try
			{
				if (treeview == null) return selected;
				treeview.ContextMenu = null;
				if (treeview.Nodes == null) return selected;
				treeview.BeginUpdate();
				if (treeview.SelectedNode != null && treeview.SelectedNode.Tag is Statement)
					selected = treeview.SelectedNode.Tag as Statement;
				treeview.SelectedNode = null;
				treeview.Nodes.Clear();
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
			return selected;
		}

		/// <summary>
		/// Expands everything before restoring the saved scroll positions, so the positions apply
		/// to the full tree. It then ends the update and reselects by statement identity. A
		/// statement no longer in the tree, such as a removed one, leaves nothing selected.
		/// </summary>
		static void EndBuildTree(TreeView treeview, Statement selected)
		{
			try
			{
				treeview.ExpandAll();
				DalsaVio._Utils.Win32.SetScrollPos(treeview.Handle.ToInt32(),1,_VScrollPosition,false);
				DalsaVio._Utils.Win32.SetScrollPos(treeview.Handle.ToInt32(),0,_HScrollPosition,false);
				treeview.EndUpdate();
				treeview.SelectedNode	= NodeFromTag(treeview.Nodes, selected);
				treeview.Invalidate();
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
		}

		/// <summary>
		/// Depth-first search that checks each node before its children and returns the first node
		/// whose Tag equals the given statement. A null collection or tag yields null.
		/// </summary>
		static TreeNode NodeFromTag(TreeNodeCollection nodes, Statement tag)
		{
			try
			{
				if (nodes == null || tag == null) return null;
				foreach (TreeNode node in nodes)
				{
					if (node != null)
					{
						if (node.Tag is Statement && (node.Tag as Statement) == tag)
							return node;
						TreeNode child = NodeFromTag(node.Nodes, tag);
						if (child != null) return child;
					}
				}
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
			return null;
		}

		/// <summary>
		/// Adds one node per non-null statement and recurses into children. Image indices: 2 for
		/// DummyTest, 1 for other tests, 4 for DummyAction, 3 for other actions, -1 otherwise. The
		/// more specific kinds are tested first.
		/// </summary>
		static void	DeployStatements(skStatementCollection statements, TreeNodeCollection nodes)
		{
			try
			{
				if (statements == null || nodes == null) return;
				int img;

				foreach (Statement statement in statements)
				{
					if (statement != null)
					{
						img = -1;

						if (statement is DummyTest) img	= 2;
						else if (statement is Test) img = 1;
						else if (statement is DummyAction) img = 4;
						else if (statement is Action) img = 3;

						TreeNode node        = new TreeNode(statement.Label, img, img);
						node.Tag             = statement;

						nodes.Add(node);
						// A UserDefinedTest appears as a single node, with its own children not
						// expanded.
						if (!(statement is UserDefinedTest))
							DeployStatements(statement.Children, node.Nodes);
					}
				}
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
		}

		/// <summary>
		/// Clears the help labels and the grid, then shows the selected statement in the grid. For
		/// a test or action that is neither user-defined nor a Dummy reference, label1 shows the
		/// helper name followed by " :" and label3 its description. The helper is found by casting
		/// Type to an int index into Test.Helpers or Action.Helpers.
		/// </summary>
		private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
		{
			try
			{
				this.label1.Text	= String.Empty;
				this.RefreshPropertyWindow(null);
				this.label3.Text	= String.Empty;
				if (e != null && e.Node != null && (e.Node.Tag is Test || e.Node.Tag is Batch || e.Node.Tag is Statement))
				{
					this.RefreshPropertyWindow(e.Node.Tag);
					if (e.Node.Tag is Test)
					{
						Test test = e.Node.Tag as Test;
						if (test != null && !(test is UserDefinedTest) && !(test is DummyTest))
						{
							BatchHelper helper = Test.Helpers[(int)test.Type];
							if (helper != null)
							{
								this.label1.Text	= String.Format("{0} :", helper.Name);
								this.label3.Text	= String.Format("{0}", helper.Description);
							}
						}
					}
					else if (e.Node.Tag is Action)
					{
						Action action = e.Node.Tag as Action;
						if (action != null && !(action is UserDefinedAction) && !(action is DummyAction))
						{
							BatchHelper helper = Action.Helpers[(int)action.Type];
							if (helper != null)
							{
								this.label1.Text	= String.Format("{0} :", helper.Name);
								this.label3.Text	= String.Format("{0}", helper.Description);
							}
						}
					}
				}

			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
		}

		/// <summary>
		/// Delete removes the selection only when the root is DB_LOADED, the same condition that
		/// attaches the context menu.
		/// </summary>
		private void treeView1_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e != null && e.KeyCode == Keys.Delete && CanRemoveBatch(_CurrentStatement))
					RemoveStatement(this._CurrentCollection);

			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
		}
		#endregion
		
		#region DRAG AND DROP
		/// <summary>
		/// Refuses a drag when there is no source, the source is a Batch, there is no root, the
		/// root is not DB_LOADED, or the root node has no children. Otherwise the effect is left as
		/// it is, except for the first child of the root node, which is marked Copy.
		/// </summary>
		private void treeView1_BeginDrag(object sender, DragDropEventArgs e)
		{
			try
			{
				if (!e.Result) return;
				if (e.NodeSource == null || e.NodeSource.Tag is Batch || _CurrentStatement == null || _CurrentStatement.DBState != skStatement.eDBState.DB_LOADED || this.treeView1.Nodes[0].Nodes.Count == 0) e.Result = false;
				else if (this.treeView1.Nodes[0].Nodes[0] == e.NodeSource) //Only drag root
					e.Effect = DragDropEffects.Copy;

			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
		}

		/// <summary>
		/// Both tags must be non-Batch Statements. The source needs a parent with Children, the
		/// target needs Children, and ValidDragDrop must accept the pair. The scroll helper is
		/// called on every check that gets past the first null test.
		/// </summary>
		private void treeView1_DragDropCan(object sender, DragDropEventArgs e)
		{
			try
			{
				if (sender == null || !(sender is TreeView) || e.NodeSource == null || e.NodeTarget == null)
				{
					e.Result = false;
					return;
				}
				if (e.NodeSource.Tag == null || e.NodeSource.Tag is Batch || !(e.NodeSource.Tag is Statement)) e.Result = false;
				else if (e.NodeTarget.Tag == null || e.NodeTarget.Tag is Batch || !(e.NodeTarget.Tag is Statement)) e.Result = false;
				else
				{
					Statement target	= e.NodeTarget.Tag as Statement;
					Statement statement	= e.NodeSource.Tag as Statement;
					Statement parent	= statement.Parent as Statement;

					if (parent != null && parent.Children != null && target.Children != null && this.ValidDragDrop(target, statement))
						e.Result			= true;
					else e.Result = false;
				}
				QuickLaunchCommandPanel.DragScroll(this.treeView1, 20);
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
		}

		/// <summary>
		/// dragon is the drop target and draged the dragged statement. Keywords go onto keywords,
		/// plain tests onto keywords, and plain actions onto a UserDefinedAction or Result.
		/// Example: a test dropped on a UserDefinedAction is refused.
		/// </summary>
		bool ValidDragDrop(Statement dragon, Statement draged)
		{
			try
			{
				if (draged is KeyWord && dragon is KeyWord) return true;
				if ((draged is Test && !(draged is UserDefinedTest)) && dragon is KeyWord) return true;
				if (draged is Action && !(draged is UserDefinedAction) && (dragon is UserDefinedAction || dragon is Result)) return true;
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
			return false;
		}

		/// <summary>
		/// Sets NativeDrop to false so the tree control does not move nodes itself. The Statement
		/// objects are changed and the tree is rebuilt from them.
		/// </summary>
		void treeView1_DragDropMove(object sender, DragDropMoveEventArgs e)
		{
			try
			{
				e.NativeDrop			= false;

				Statement statement	= e.NodeSource.Tag as Statement;
				Statement target		= e.NodeTarget.Tag as Statement;
				Statement parent		= statement.Parent as Statement;

				if (e.Effect == DragDropEffects.Move)
				{
					// Removed before inserting. Within the same parent, e.Index counts positions
					// after the removal; with children [A,B,C], moving A to index 2 gives [B,C,A].
					parent.Children.Remove(statement);
					target.Children.Insert(e.Index, statement);
					statement.Parent	= target;
				}
				else if (e.Effect == DragDropEffects.Copy)
				{
					// The copy is made through a constructor that takes the source statement. The
					// target node is selected so the rebuild restores it as the selection.
					Statement copy	= Activator.CreateInstance(statement.GetType(), statement) as Statement;
					if (copy != null)
					{
						target.Children.Insert(e.Index, copy);
						copy.Parent	= target; 
						this.treeView1.SelectedNode	= e.NodeTarget;
					}
				}

				this.RefreshView(this._CurrentCollection, this._CurrentStatement, this.treeView1, this.contextMenuTreeView, this);
 
				// Depends on EndBuildTree having reselected the target. The child at e.Index is
				// then the inserted copy.
				if (e.Effect == DragDropEffects.Copy) this.treeView1.SelectedNode = this.treeView1.SelectedNode.Nodes[e.Index];
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
		}
		#endregion

		/// <summary>
		/// Static because the static EndBuildTree reads them, so all instances of this panel share
		/// one saved scroll position.
		/// </summary>
		static	int	_HScrollPosition	= 0;
		static	int	_VScrollPosition	= 0;
		#region UTILS
		/// <summary>
		/// True only for a DB_LOADED statement. This gates the context menu, the grid lock, the
		/// Delete key and dragging, always applied to the root.
		/// </summary>
		static bool CanRemoveBatch(Statement statement)
		{
			try
			{
				if (statement == null) return false;
				if (statement.DBState == skStatement.eDBState.DB_LOADED) return true;
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
			return false;
		}

		/// <summary>
		/// After a property change, swaps a test or action for an instance of its helper's class
		/// when that class differs from the current one. Type, Name and Parent are copied, but
		/// children are not. The new object is appended at the end of the parent's children rather
		/// than at the old position. Dummy references are never swapped.
		/// </summary>
		void SwitchStatementType(Statement current)
		{
			try
			{
				if (current == null || current is DummyAction || current is DummyTest) return;
				BatchHelper helper		= null;

				Test t = current as Test; Action a = current as Action;
				if (t == null && a == null) return;

				if (t != null)
					helper = Test.Helpers[(Int32)t.Type];
				else if (a != null)
					helper = Action.Helpers[(Int32)a.Type];

				if (helper == null || helper.Type == current.GetType()) return;

				Statement statement		= Activator.CreateInstance(helper.Type) as Statement;

				if (statement == null) return;

				Test t1 = statement as Test; Action a1 = statement as Action;
				if (t1 == null && a1 == null) return;

				if (t1 != null && t != null) t1.Type = t.Type;
				else if (a1 != null && a != null) a1.Type = a.Type;

				statement.Name			= current.Name;
				// Parent is set before the checks below. If they fail, the new object is dropped
				// and the old one stays in place.
				statement.Parent		= current.Parent;

				if (current.Parent == null || !(current.Parent is Statement)) return;
				Statement parent		= current.Parent as Statement;

				if (parent == null || parent.Children == null) return;
				parent.Children.Remove(current);
				parent.Children.Add(statement);

				current.Parent			= null;

				// Retags the selected node so selection and grid follow the new object until the
				// next rebuild.
				if (this.treeView1 != null && this.treeView1.SelectedNode != null && this.treeView1.SelectedNode.Tag == current)
					this.treeView1.SelectedNode.Tag = statement;
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
		}

		/// <summary>
		/// Only a change on a line whose parent tag is a Statement can swap the type. The tree is
		/// rebuilt after every change, so new labels appear.
		/// </summary>
		private void propertyGridView1_ValueChanged(object Sender, DalsaVio._Controls.PropertyListViewChangedEventArgs e)
		{
			try
			{
				if (e != null && e.Item != null && e.Item.ParentLine != null && e.Item.ParentLine.Tag != null && e.Item.ParentLine.Tag is Statement)
					SwitchStatementType(e.Item.ParentLine.Tag as Statement);
				this.RefreshView(this._CurrentCollection, this._CurrentStatement, this.treeView1, this.contextMenuTreeView, this);
			}
			catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.SILENT); }
		}
		#endregion
	}
}
