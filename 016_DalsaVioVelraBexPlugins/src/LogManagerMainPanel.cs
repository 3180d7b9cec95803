/*
 * Edits the log categories and their filters held in Core.Instance.CategoriesLog: the categories
 * appear in a tree, the selected category's filters in an editable grid, and each filter's message
 * translations in a second grid. RefreshLogs reads the categories from the database and hands them
 * to the Object setter, which rebuilds the tree. Selecting a tree node runs ShowCategory to
 * rebuild the filter grid, and selecting a filter line runs ShowTranslation for the language
 * picked in the combo box. Check-out, check-in and undo change CategoriesLog.DBState, raise
 * OnDbStateChanged and reload, while ControlView locks or unlocks the grids and toolbars to match.
 * Removed filters collect in the shared _deletedLog list until check-in, and copy and paste go
 * through a static clipboard list shared by every panel instance.
 */
namespace DalsaVio.VelraBex.Plugins
{
#region Includes

using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Runtime.InteropServices;

using System.Data;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using DalsaVio.Utils;
using DalsaVio.Utils.FileDialog;
using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex._Controls;
using DalsaVio._Controls;
using DalsaVio._Resources;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.Monitoring.Logs.Resources;
using DalsaVio.VelraBex.Types.Monitoring.Logs;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Services;

#endregion

	/// <summary>
	/// LogManagerMainPanel.
	/// </summary>
	[ToolboxItem(false)]
	public class LogManagerMainPanel : SkyUserControl
	{
#region Components

		/// <summary>
		/// Owns the image list and the set-state menu strip, which are created with it, so Dispose
		/// releases them through this container.
		/// </summary>
		private System.ComponentModel.IContainer        components;


		private System.Windows.Forms.Panel topPanel;
		private System.Windows.Forms.Panel bgPanel;
		private DalsaVio._Controls.SplitterPanel        splitterPanel1;
		private DalsaVio._Controls.SplitterPanel        splitterPanel2;
		private DalsaVio._Controls.GroupBoxContainer    groupBoxContainer1;
		private DalsaVio._Controls.GroupBox groupBoxMsg;
		private DalsaVio._Controls.PropertyListView propertyListViewMessage;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExType;
		private DalsaVio._Controls.ThemedTreeView treeViewListType;
		private DalsaVio._Controls.PropertyListView propertyListViewConfig;
		private System.Windows.Forms.Panel panel1;
		private DalsaVio._Controls.ToolBarEx toolBarEx2;
		private DalsaVio._Controls.ToolBarExButton toolBarExButtonRemove;
		private DalsaVio._Controls.ToolBarExButton toolBarExButtonUp;
		private DalsaVio._Controls.ToolBarExButton toolBarExButtonDown;
		private System.Windows.Forms.Panel panel2;
		
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExState;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExLog;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExPop;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExDB;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExSyslog;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExSmtp;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExAction;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExStatus;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExDescription;
		private System.Windows.Forms.ImageList imageList1;
		private DalsaVio._Controls.GroupBoxContainer groupBoxContainer2;
		private DalsaVio._Controls.GroupBox groupBox1;
		private DalsaVio._Controls.ToolBarEx toolBarEx1;
		private DalsaVio._Controls.ToolBarExButton toolBarExButtonCheckIn;
		private DalsaVio._Controls.ToolBarExButton toolBarExButtonCheckOut;
		private DalsaVio._Controls.ToolBarExButton toolBarExButtonUndo;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExMessage;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExScript;
		private DalsaVio._Controls.ToolBarExButton toolBarExButtonRefresh;
		/// <summary>
		/// Holds the same list object as Core.Instance.DeletedLogs, so filters removed here are
		/// visible to the core. RemoveFilter appends to it, check-in sends it to the database, and
		/// checkout, a successful check-in and undo clear it.
		/// </summary>
		private System.Collections.ArrayList _deletedLog = DalsaVio.VelraBex.Core.Instance.DeletedLogs;
		
		/// <summary>
		/// Tree index of the category that was selected before a reload. RefreshLogs stores it
		/// before the tree is rebuilt and reselects that node afterwards if it still exists.
		/// </summary>
		private        int                                                      _treeviewSelectedIndex = 0;
		/// <summary>
		/// Categories currently shown. Only the Object setter replaces it, and its IsCheckedOut
		/// flag is what ShowCategory, ShowTranslation and the setter pass to ControlView.
		/// </summary>
		private        VelraBex.Types.Monitoring.Logs.Resources.LogCategories _logs = new VelraBex.Types.Monitoring.Logs.Resources.LogCategories();
		
		private System.Windows.Forms.ComboBox comboBoxLang;
		private System.Windows.Forms.Panel panelMsg;
		private VelraBex._Controls.ContextMenuCCPD contextMenuCCPD1;

        private DalsaVio._Controls.ToolBarExButton toolBarExButtonFillUp;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonFillDown;
        private System.Windows.Forms.Panel searchPanel;
        private DalsaVio._Controls.TextBoxSearch textBoxSearch;
        private DalsaVio._Controls.SKControlBorder skControlBorder1;

        #endregion Components

        private DalsaVio._Controls.ToolBarExButton toolBarExButtonImport;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonAdd;
        /// <summary>
        /// Equals the count of hidden option columns that DalsavioLoadComponent creates.
        /// </summary>
        private const int _columnOptionNumber = 15;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonExport;
        private System.Windows.Forms.ContextMenu contextMenuAddFilter;
        private System.Windows.Forms.MenuItem menuItemNew;
        private System.Windows.Forms.MenuItem menuItemImport;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonSetState;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripSetState;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSetUI;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSetPopup;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSetDB;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSetSyslog;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSetSMTP;
        /// <summary>
        /// The option columns in creation order. Position n here corresponds to cat.ColumnText[n]
        /// in ShowCategoryColumnText and to the n-th visibility slot in ShowCategoryColumn.
        /// </summary>
        private System.Collections.ArrayList _listViewColumnExOption = new System.Collections.ArrayList();
		
		/// <summary>
		/// Static, so a copy made in one panel instance can be pasted in another. It holds new
		/// FilterParams built from the copied ones, and CtrlV_Paste builds a fresh FilterParams
		/// from each entry on every paste, so repeated pastes insert distinct objects.
		/// </summary>
		public static System.Collections.ArrayList clipboardCollectionFilter = new System.Collections.ArrayList();

		#region Init Component

		/// <summary>
		/// Builds the layout: a top toolbar with check-out, check-in, undo and refresh; below it, a
		/// splitter with the message group at the bottom and a second splitter holding the category
		/// tree on the left and, on the right, the filter grid with its editing toolbar and search
		/// box. The "New" menu item and the grid context menu's add entry share
		/// toolBarExButtonAdd_Click, and the context menu's delete reuses the remove button
		/// handler, which asks for confirmation. The Script and Description columns are created
		/// here but added to the grid only in DalsavioLoadComponent, after the option columns.
		/// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            topPanel = new System.Windows.Forms.Panel();
            toolBarEx1 = new DalsaVio._Controls.ToolBarEx();
            toolBarExButtonCheckOut = new DalsaVio._Controls.ToolBarExButton();
            toolBarExButtonCheckIn = new DalsaVio._Controls.ToolBarExButton();
            toolBarExButtonUndo = new DalsaVio._Controls.ToolBarExButton();
            toolBarExButtonRefresh = new DalsaVio._Controls.ToolBarExButton();
            bgPanel = new System.Windows.Forms.Panel();
            splitterPanel1 = new DalsaVio._Controls.SplitterPanel();
            groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
            groupBoxMsg = new DalsaVio._Controls.GroupBox();
            panelMsg = new System.Windows.Forms.Panel();
            propertyListViewMessage = new DalsaVio._Controls.PropertyListView();
            listViewColumnExType = new DalsaVio._Controls.ListViewColumnEx();
            listViewColumnExMessage = new DalsaVio._Controls.ListViewColumnEx();
            comboBoxLang = new System.Windows.Forms.ComboBox();
            splitterPanel2 = new DalsaVio._Controls.SplitterPanel();
            groupBoxContainer2 = new DalsaVio._Controls.GroupBoxContainer();
            groupBox1 = new DalsaVio._Controls.GroupBox();
            treeViewListType = new DalsaVio._Controls.ThemedTreeView();
            skControlBorder1 = new DalsaVio._Controls.SKControlBorder();
            panel1 = new System.Windows.Forms.Panel();
            panel2 = new System.Windows.Forms.Panel();
            searchPanel = new System.Windows.Forms.Panel();
            textBoxSearch = new DalsaVio._Controls.TextBoxSearch();
            toolBarEx2 = new DalsaVio._Controls.ToolBarEx();
            contextMenuAddFilter = new System.Windows.Forms.ContextMenu();
            this.menuItemNew = new System.Windows.Forms.MenuItem();
            this.menuItemImport = new System.Windows.Forms.MenuItem();
            toolBarExButtonAdd = new DalsaVio._Controls.ToolBarExButton();
            toolBarExButtonRemove = new DalsaVio._Controls.ToolBarExButton();
            toolBarExButtonFillUp = new DalsaVio._Controls.ToolBarExButton();
            toolBarExButtonUp = new DalsaVio._Controls.ToolBarExButton();
            toolBarExButtonDown = new DalsaVio._Controls.ToolBarExButton();
            toolBarExButtonFillDown = new DalsaVio._Controls.ToolBarExButton();
            toolBarExButtonExport = new DalsaVio._Controls.ToolBarExButton();
            toolBarExButtonImport = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonSetState = new DalsaVio._Controls.ToolBarExButton();
            this.contextMenuStripSetState = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemSetUI = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSetPopup = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSetDB = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSetSyslog = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSetSMTP = new System.Windows.Forms.ToolStripMenuItem();
            propertyListViewConfig = new DalsaVio._Controls.PropertyListView();
            listViewColumnExState = new DalsaVio._Controls.ListViewColumnEx();
            listViewColumnExAction = new DalsaVio._Controls.ListViewColumnEx();
            listViewColumnExStatus = new DalsaVio._Controls.ListViewColumnEx();
            listViewColumnExLog = new DalsaVio._Controls.ListViewColumnEx();
            listViewColumnExPop = new DalsaVio._Controls.ListViewColumnEx();
            listViewColumnExDB = new DalsaVio._Controls.ListViewColumnEx();
            listViewColumnExSyslog = new DalsaVio._Controls.ListViewColumnEx();
            listViewColumnExSmtp = new DalsaVio._Controls.ListViewColumnEx();
            this.contextMenuCCPD1 = new DalsaVio.VelraBex._Controls.ContextMenuCCPD();
            imageList1 = new System.Windows.Forms.ImageList(components);
            listViewColumnExDescription = new DalsaVio._Controls.ListViewColumnEx();
            listViewColumnExScript = new DalsaVio._Controls.ListViewColumnEx();
            topPanel.SuspendLayout();
            bgPanel.SuspendLayout();
            splitterPanel1.SuspendLayout();
            groupBoxContainer1.SuspendLayout();
            groupBoxMsg.SuspendLayout();
            panelMsg.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(propertyListViewMessage)).BeginInit();
            splitterPanel2.SuspendLayout();
            groupBoxContainer2.SuspendLayout();
            groupBox1.SuspendLayout();
            skControlBorder1.SuspendLayout();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            searchPanel.SuspendLayout();
            this.contextMenuStripSetState.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(propertyListViewConfig)).BeginInit();
            this.SuspendLayout();
            // 
            // topPanel
            // 
            topPanel.Controls.Add(toolBarEx1);
            topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            topPanel.Location = new System.Drawing.Point(0, 0);
            topPanel.Name = "topPanel";
            topPanel.Size = new System.Drawing.Size(1062, 25);
            topPanel.TabIndex = 2;
            // 
            // toolBarEx1
            // 
            this.toolBarEx1.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.toolBarExButtonCheckOut,
            this.toolBarExButtonCheckIn,
            this.toolBarExButtonUndo,
            this.toolBarExButtonRefresh});
            this.toolBarEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolBarEx1.Location = new System.Drawing.Point(0, 0);
            this.toolBarEx1.Name = "toolBarEx1";
            this.toolBarEx1.Size = new System.Drawing.Size(1062, 25);
            this.toolBarEx1.TabIndex = 0;
            // 
            // toolBarExButtonCheckOut
            // 
            this.toolBarExButtonCheckOut.Bounds = new System.Drawing.Rectangle(0, 1, 86, 23);
            this.toolBarExButtonCheckOut.ImageName = "generic_action_edit";
            this.toolBarExButtonCheckOut.Parent = this.toolBarEx1;
            this.toolBarExButtonCheckOut.Text = "CheckOut";
            this.toolBarExButtonCheckOut.Click += new System.EventHandler(this.toolBarExButtonCheckOut_Click);
            // 
            // toolBarExButtonCheckIn
            // 
            this.toolBarExButtonCheckIn.Bounds = new System.Drawing.Rectangle(162, 1, 76, 23);
            this.toolBarExButtonCheckIn.ImageName = "generic_action_edit_ok";
            this.toolBarExButtonCheckIn.Parent = this.toolBarEx1;
            this.toolBarExButtonCheckIn.Text = "CheckIn";
            this.toolBarExButtonCheckIn.Click += new System.EventHandler(this.toolBarExButtonCheckIn_Click);
            // 
            // toolBarExButtonUndo
            // 
            this.toolBarExButtonUndo.Bounds = new System.Drawing.Rectangle(240, 1, 118, 23);
            this.toolBarExButtonUndo.ImageName = "generic_action_undo";
            this.toolBarExButtonUndo.Parent = this.toolBarEx1;
            this.toolBarExButtonUndo.Text = "Undo CheckOut";
            this.toolBarExButtonUndo.Click += new System.EventHandler(this.toolBarExButtonUndo_Click);
            // 
            // toolBarExButtonRefresh
            // 
            this.toolBarExButtonRefresh.Bounds = new System.Drawing.Rectangle(88, 1, 72, 23);
            this.toolBarExButtonRefresh.ImageName = "generic_action_refresh";
            this.toolBarExButtonRefresh.Parent = this.toolBarEx1;
            this.toolBarExButtonRefresh.Text = "Refresh";
            this.toolBarExButtonRefresh.Click += new System.EventHandler(this.LogManagerPanel_Refresh);
            // 
            // bgPanel
            // 
            bgPanel.Controls.Add(splitterPanel1);
            bgPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            bgPanel.Location = new System.Drawing.Point(0, 25);
            bgPanel.Name = "bgPanel";
            bgPanel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            bgPanel.Size = new System.Drawing.Size(1062, 531);
            bgPanel.TabIndex = 3;
            // 
            // splitterPanel1
            // 
            this.splitterPanel1.CommandControl = groupBoxContainer1;
            this.splitterPanel1.Controls.Add(splitterPanel2);
            this.splitterPanel1.Controls.Add(groupBoxContainer1);
            this.splitterPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitterPanel1.DockDirection = System.Windows.Forms.DockStyle.Bottom;
            this.splitterPanel1.Location = new System.Drawing.Point(0, 10);
            this.splitterPanel1.MainControl = splitterPanel2;
            this.splitterPanel1.Name = "splitterPanel1";
            this.splitterPanel1.Size = new System.Drawing.Size(1062, 521);
            this.splitterPanel1.SplitterSize = 5;
            this.splitterPanel1.TabIndex = 0;
            // 
            // groupBoxContainer1
            // 
            this.groupBoxContainer1.Controls.Add(groupBoxMsg);
            this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            groupBoxMsg});
            this.groupBoxContainer1.Location = new System.Drawing.Point(0, 321);
            this.groupBoxContainer1.Name = "groupBoxContainer1";
            this.groupBoxContainer1.Size = new System.Drawing.Size(1062, 200);
            this.groupBoxContainer1.TabIndex = 1;
            this.groupBoxContainer1.Text = "groupBoxContainer1";
            // 
            // groupBoxMsg
            // 
            this.groupBoxMsg.Control = panelMsg;
            this.groupBoxMsg.Controls.Add(panelMsg);
            this.groupBoxMsg.Controls.Add(comboBoxLang);
            this.groupBoxMsg.Image = DalsaVio._Resources.Shared.generic_notification_notification_content;
            this.groupBoxMsg.Label = "Messages";
            this.groupBoxMsg.Location = new System.Drawing.Point(0, 0);
            this.groupBoxMsg.Name = "groupBoxMsg";
            this.groupBoxMsg.Size = new System.Drawing.Size(1062, 200);
            this.groupBoxMsg.TabIndex = 1;
            // 
            // panelMsg
            // 
            panelMsg.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            panelMsg.Controls.Add(propertyListViewMessage);
            panelMsg.Location = new System.Drawing.Point(0, 28);
            panelMsg.Name = "panelMsg";
            panelMsg.Size = new System.Drawing.Size(1062, 172);
            panelMsg.TabIndex = 2;
            // 
            // propertyListViewMessage
            // 
            this.propertyListViewMessage.AutoResizeLastColumn = false;
            this.propertyListViewMessage.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
            this.propertyListViewMessage.CanBrowseItem = null;
            this.propertyListViewMessage.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            listViewColumnExType,
            listViewColumnExMessage});
            this.propertyListViewMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyListViewMessage.Location = new System.Drawing.Point(0, 0);
            this.propertyListViewMessage.Module = ((uint)(0));
            this.propertyListViewMessage.Name = "propertyListViewMessage";
            this.propertyListViewMessage.Object = null;
            this.propertyListViewMessage.Padding = new System.Windows.Forms.Padding(1, 24, 1, 1);
            this.propertyListViewMessage.Size = new System.Drawing.Size(1062, 172);
            this.propertyListViewMessage.TabIndex = 0;
            this.propertyListViewMessage.TextBoxLimit = 1024;
            // 
            // listViewColumnExType
            // 
            this.listViewColumnExType.ImageName = "generic_notification_notification";
            this.listViewColumnExType.Text = "Type";
            this.listViewColumnExType.VisibleIndex = 0;
            this.listViewColumnExType.Width = 100;
            // 
            // listViewColumnExMessage
            // 
            this.listViewColumnExMessage.CanMultiline = true;
            this.listViewColumnExMessage.ImageName = "generic_notification_notification_content";
            this.listViewColumnExMessage.Splitter = "%BR%";
            this.listViewColumnExMessage.Text = "Message";
            this.listViewColumnExMessage.VisibleIndex = 1;
            this.listViewColumnExMessage.Width = 670;
            // 
            // comboBoxLang
            // 
            this.comboBoxLang.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLang.ItemHeight = 15;
            this.comboBoxLang.Items.AddRange(new object[] {
            "fr",
            "en",
            "de",
            "es",
            "pt-BR"});
            this.comboBoxLang.Location = new System.Drawing.Point(92, 2);
            this.comboBoxLang.Name = "comboBoxLang";
            this.comboBoxLang.Size = new System.Drawing.Size(78, 23);
            this.comboBoxLang.TabIndex = 1;
            this.comboBoxLang.SelectedIndexChanged += new System.EventHandler(this.comboBoxLang_SelectedIndexChanged);
            // 
            // splitterPanel2
            // 
            this.splitterPanel2.CommandControl = groupBoxContainer2;
            this.splitterPanel2.Controls.Add(panel1);
            this.splitterPanel2.Controls.Add(groupBoxContainer2);
            this.splitterPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitterPanel2.Location = new System.Drawing.Point(0, 0);
            this.splitterPanel2.MainControl = panel1;
            this.splitterPanel2.Name = "splitterPanel2";
            this.splitterPanel2.Size = new System.Drawing.Size(1062, 316);
            this.splitterPanel2.SplitterSize = 5;
            this.splitterPanel2.TabIndex = 1;
            // 
            // groupBoxContainer2
            // 
            this.groupBoxContainer2.Controls.Add(groupBox1);
            this.groupBoxContainer2.Dock = System.Windows.Forms.DockStyle.Left;
            this.groupBoxContainer2.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            groupBox1});
            this.groupBoxContainer2.Location = new System.Drawing.Point(0, 0);
            this.groupBoxContainer2.Name = "groupBoxContainer2";
            this.groupBoxContainer2.Size = new System.Drawing.Size(170, 316);
            this.groupBoxContainer2.TabIndex = 1;
            this.groupBoxContainer2.Text = "groupBoxContainer2";
            // 
            // groupBox1
            // 
            this.groupBox1.Control = treeViewListType;
            this.groupBox1.Controls.Add(skControlBorder1);
            this.groupBox1.Image = DalsaVio._Resources.Shared.generic_data_file_log;
            this.groupBox1.Label = "Types";
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(170, 316);
            this.groupBox1.TabIndex = 1;
            // 
            // treeViewListType
            // 
            this.treeViewListType.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeViewListType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewListType.HideSelection = false;
            this.treeViewListType.Indent = 19;
            this.treeViewListType.ItemHeight = 16;
            this.treeViewListType.Location = new System.Drawing.Point(1, 1);
            this.treeViewListType.Name = "treeViewListType";
            this.treeViewListType.ShowLines = false;
            this.treeViewListType.ShowPlusMinus = false;
            this.treeViewListType.ShowRootLines = false;
            this.treeViewListType.Size = new System.Drawing.Size(168, 286);
            this.treeViewListType.TabIndex = 1;
            this.treeViewListType.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewListType_AfterSelect);
            // 
            // skControlBorder1
            // 
            skControlBorder1.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            skControlBorder1.Controls.Add(this.treeViewListType);
            skControlBorder1.Location = new System.Drawing.Point(0, 28);
            skControlBorder1.Name = "skControlBorder1";
            skControlBorder1.Padding = new System.Windows.Forms.Padding(1);
            skControlBorder1.Size = new System.Drawing.Size(170, 288);
            skControlBorder1.TabIndex = 2;
            // 
            // panel1
            // 
            panel1.Controls.Add(panel2);
            panel1.Controls.Add(propertyListViewConfig);
            panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            panel1.Location = new System.Drawing.Point(175, 0);
            panel1.Name = "panel1";
            panel1.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            panel1.Size = new System.Drawing.Size(887, 316);
            panel1.TabIndex = 1;
            // 
            // panel2
            // 
            panel2.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            panel2.Controls.Add(searchPanel);
            panel2.Controls.Add(toolBarEx2);
            panel2.Location = new System.Drawing.Point(0, 3);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(887, 25);
            panel2.TabIndex = 3;
            // 
            // searchPanel
            // 
            searchPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            searchPanel.Controls.Add(textBoxSearch);
            searchPanel.Location = new System.Drawing.Point(679, 2);
            searchPanel.Name = "searchPanel";
            searchPanel.Size = new System.Drawing.Size(206, 22);
            searchPanel.TabIndex = 3;
            // 
            // textBoxSearch
            // 
            this.textBoxSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxSearch.Location = new System.Drawing.Point(0, 0);
            this.textBoxSearch.Name = "textBoxSearch";
            this.textBoxSearch.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.textBoxSearch.Size = new System.Drawing.Size(206, 22);
            this.textBoxSearch.TabIndex = 3;
            this.textBoxSearch.TextChanged += new System.EventHandler(this.textBoxSearch_TextChanged);
            // 
            // toolBarEx2
            // 
            this.toolBarEx2.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            toolBarExButtonAdd,
            toolBarExButtonRemove,
            this.toolBarExButtonSetState,
            toolBarExButtonFillUp,
            toolBarExButtonUp,
            toolBarExButtonDown,
            toolBarExButtonFillDown,
            toolBarExButtonExport,
            toolBarExButtonImport});
            this.toolBarEx2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolBarEx2.Location = new System.Drawing.Point(0, 0);
            this.toolBarEx2.Name = "toolBarEx2";
            this.toolBarEx2.OmitBottomBorder = true;
            this.toolBarEx2.Size = new System.Drawing.Size(887, 25);
            this.toolBarEx2.TabIndex = 2;
            // 
            // contextMenuAddFilter
            // 
            contextMenuAddFilter.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemNew,
            this.menuItemImport});
            // 
            // menuItemNew
            // 
            this.menuItemNew.Index = 0;
            this.menuItemNew.Text = "New";
            this.menuItemNew.Click += new System.EventHandler(this.toolBarExButtonAdd_Click);
            // 
            // menuItemImport
            // 
            this.menuItemImport.Index = 1;
            this.menuItemImport.Text = "Import";
            this.menuItemImport.Click += new System.EventHandler(this.toolBarExButtonImport_Click);
            // 
            // toolBarExButtonAdd
            // 
            toolBarExButtonAdd.Bounds = new Rectangle(0, 1, 27, 24);
            toolBarExButtonAdd.ImageName = "generic_action_add";
            toolBarExButtonAdd.Parent = toolBarEx2;
            toolBarExButtonAdd.Click += new System.EventHandler(toolBarExButtonAdd_Click);
            // 
            // toolBarExButtonRemove
            // 
            toolBarExButtonRemove.Bounds = new Rectangle(29, 1, 27, 24);
            toolBarExButtonRemove.ImageName = "generic_action_delete";
            toolBarExButtonRemove.Parent = toolBarEx2;
            toolBarExButtonRemove.Click += new System.EventHandler(toolBarExButtonRemove_Click);
            // 
            // toolBarExButtonFillUp
            // 
            toolBarExButtonFillUp.Bounds = new Rectangle(58, 1, 27, 24);
            toolBarExButtonFillUp.ImageName = "generic_navigation_arrow_beginning";
            toolBarExButtonFillUp.Parent = toolBarEx2;
            toolBarExButtonFillUp.Click += new System.EventHandler(toolBarExButtonFillUp_Click);
            // 
            // toolBarExButtonUp
            // 
            toolBarExButtonUp.Bounds = new Rectangle(87, 1, 27, 24);
            toolBarExButtonUp.ImageName = "generic_navigation_arrow_up";
            toolBarExButtonUp.Parent = toolBarEx2;
            toolBarExButtonUp.Click += new System.EventHandler(toolBarExButtonUp_Click);
            // 
            // toolBarExButtonDown
            // 
            toolBarExButtonDown.Bounds = new Rectangle(116, 1, 27, 24);
            toolBarExButtonDown.ImageName = "generic_navigation_arrow_down";
            toolBarExButtonDown.Parent = toolBarEx2;
            toolBarExButtonDown.Click += new System.EventHandler(toolBarExButtondown_Click);
            // 
            // toolBarExButtonFillDown
            // 
            toolBarExButtonFillDown.Bounds = new Rectangle(145, 1, 27, 24);
            toolBarExButtonFillDown.ImageName = "generic_navigation_arrow_end";
            toolBarExButtonFillDown.Parent = toolBarEx2;
            toolBarExButtonFillDown.Click += new System.EventHandler(toolBarExButtonFillDown_Click);
            // 
            // toolBarExButtonExport
            // 
            toolBarExButtonExport.Bounds = new Rectangle(174, 1, 27, 24);
            toolBarExButtonExport.ImageName = "generic_action_export";
            toolBarExButtonExport.Parent = toolBarEx2;
            toolBarExButtonExport.Click += new System.EventHandler(toolBarExButtonExport_Click);
            // 
            // toolBarExButtonImport
            // 
            toolBarExButtonImport.Bounds = new Rectangle(203, 1, 27, 24);
            toolBarExButtonImport.ImageName = "generic_action_import";
            toolBarExButtonImport.Parent = toolBarEx2;
            toolBarExButtonImport.Click += new System.EventHandler(toolBarExButtonImport_Click);
            // 
            // toolBarExButtonSetState
            // 
            this.toolBarExButtonSetState.Bounds = new Rectangle(232, 1, 27, 24);
            this.toolBarExButtonSetState.CheckImageName = "generic_notification_enabled";
            this.toolBarExButtonSetState.ContextMenuStrip = this.contextMenuStripSetState;
            this.toolBarExButtonSetState.ImageName = "generic_notification_enabled";
            this.toolBarExButtonSetState.Parent = this.toolBarEx2;
            // 
            // contextMenuStripSetState
            // 
            this.contextMenuStripSetState.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemSetUI,
            this.toolStripMenuItemSetPopup,
            this.toolStripMenuItemSetDB,
            this.toolStripMenuItemSetSyslog,
            this.toolStripMenuItemSetSMTP});
            this.contextMenuStripSetState.Name = "contextMenuStripSetState";
            this.contextMenuStripSetState.Size = new System.Drawing.Size(226, 114);
            // 
            // toolStripMenuItemSetUI
            // 
            this.toolStripMenuItemSetUI.Name = "toolStripMenuItemSetUI";
            this.toolStripMenuItemSetUI.Size = new System.Drawing.Size(225, 22);
            this.toolStripMenuItemSetUI.Text = "toolStripMenuItemSetUI";
            // 
            // toolStripMenuItemSetPopup
            // 
            this.toolStripMenuItemSetPopup.Name = "toolStripMenuItemSetPopup";
            this.toolStripMenuItemSetPopup.Size = new System.Drawing.Size(225, 22);
            this.toolStripMenuItemSetPopup.Text = "toolStripMenuItemSetPopup";
            // 
            // toolStripMenuItemSetDB
            // 
            this.toolStripMenuItemSetDB.Name = "toolStripMenuItemSetDB";
            this.toolStripMenuItemSetDB.Size = new System.Drawing.Size(225, 22);
            this.toolStripMenuItemSetDB.Text = "toolStripMenuItemSetDB";
            // 
            // toolStripMenuItemSetSyslog
            // 
            this.toolStripMenuItemSetSyslog.Name = "toolStripMenuItemSetSyslog";
            this.toolStripMenuItemSetSyslog.Size = new System.Drawing.Size(225, 22);
            this.toolStripMenuItemSetSyslog.Text = "toolStripMenuItemSetSyslog";
            // 
            // toolStripMenuItemSetSMTP
            // 
            this.toolStripMenuItemSetSMTP.Name = "toolStripMenuItemSetSMTP";
            this.toolStripMenuItemSetSMTP.Size = new System.Drawing.Size(225, 22);
            this.toolStripMenuItemSetSMTP.Text = "toolStripMenuItemSetSMTP";
            // 
            // propertyListViewConfig
            // 
            propertyListViewConfig.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.propertyListViewConfig.AutoResizeLastColumn = false;
            this.propertyListViewConfig.CanBrowseItem = null;
            this.propertyListViewConfig.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            listViewColumnExState,
            listViewColumnExAction,
            listViewColumnExStatus,
            listViewColumnExLog,
            listViewColumnExPop,
            listViewColumnExDB,
            listViewColumnExSyslog,
            listViewColumnExSmtp});
            this.propertyListViewConfig.ContextMenu = this.contextMenuCCPD1;
            this.propertyListViewConfig.Location = new System.Drawing.Point(0, 28);
            this.propertyListViewConfig.Module = ((uint)(0));
            this.propertyListViewConfig.Name = "propertyListViewConfig";
            this.propertyListViewConfig.Object = null;
            this.propertyListViewConfig.Padding = new System.Windows.Forms.Padding(1, 24, 1, 1);
            this.propertyListViewConfig.Size = new System.Drawing.Size(887, 288);
            this.propertyListViewConfig.TabIndex = 1;
            this.propertyListViewConfig.TextBoxLimit = 1024;
            this.propertyListViewConfig.Refreshed += new System.EventHandler(this.propertyListViewConfig_Refreshed);
            this.propertyListViewConfig.SelectedIndexChanged += new System.EventHandler(this.propertyListViewConfig_SelectedIndexChanged);
            this.propertyListViewConfig.DoubleClick += new System.EventHandler(this.propertyListViewConfig_DoubleClick);
            this.propertyListViewConfig.KeyDown += new System.Windows.Forms.KeyEventHandler(this.propertyListViewConfig_KeyDown);
            // 
            // listViewColumnExState
            // 
            this.listViewColumnExState.ImageName = "generic_notification_enabled";
            this.listViewColumnExState.Text = "State";
            this.listViewColumnExState.VisibleIndex = 0;
            this.listViewColumnExState.Width = 22;
            // 
            // listViewColumnExAction
            // 
            this.listViewColumnExAction.ImageName = "generic_notification_action";
            this.listViewColumnExAction.Text = "Action";
            this.listViewColumnExAction.VisibleIndex = 1;
            this.listViewColumnExAction.Width = 100;
            // 
            // listViewColumnExStatus
            // 
            this.listViewColumnExStatus.ImageName = "generic_notification_information";
            this.listViewColumnExStatus.Text = "Status";
            this.listViewColumnExStatus.VisibleIndex = 2;
            this.listViewColumnExStatus.Width = 100;
            // 
            // listViewColumnExLog
            // 
            this.listViewColumnExLog.ImageName = "generic_notification_notification";
            this.listViewColumnExLog.Text = "File";
            this.listViewColumnExLog.VisibleIndex = 3;
            this.listViewColumnExLog.Width = 22;
            // 
            // listViewColumnExPop
            // 
            this.listViewColumnExPop.ImageName = "generic_notification_pop_up";
            this.listViewColumnExPop.Text = "Pop up";
            this.listViewColumnExPop.VisibleIndex = 4;
            this.listViewColumnExPop.Width = 22;
            // 
            // listViewColumnExDB
            // 
            this.listViewColumnExDB.ImageName = "generic_data_database";
            this.listViewColumnExDB.Text = "Database";
            this.listViewColumnExDB.VisibleIndex = 5;
            this.listViewColumnExDB.Width = 22;
            // 
            // listViewColumnExSyslog
            // 
            this.listViewColumnExSyslog.ImageName = "generic_data_database_syslog";
            this.listViewColumnExSyslog.Text = "Syslog";
            this.listViewColumnExSyslog.VisibleIndex = 6;
            this.listViewColumnExSyslog.Width = 22;
            // 
            // listViewColumnExSmtp
            // 
            this.listViewColumnExSmtp.ImageName = "generic_network_mail";
            this.listViewColumnExSmtp.VisibleIndex = 7;
            this.listViewColumnExSmtp.Width = 22;
            // 
            // contextMenuCCPD1
            // 
            this.contextMenuCCPD1.MenuAdd += new System.EventHandler(this.toolBarExButtonAdd_Click);
            this.contextMenuCCPD1.MenuCopy += new System.EventHandler(this.contextMenuCCPD1_MenuCopy);
            this.contextMenuCCPD1.MenuCut += new System.EventHandler(this.contextMenuCCPD1_MenuCut);
            this.contextMenuCCPD1.MenuPaste += new System.EventHandler(this.contextMenuCCPD1_MenuPaste);
            this.contextMenuCCPD1.MenuDelete += new System.EventHandler(this.toolBarExButtonRemove_Click);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // listViewColumnExDescription
            // 
            this.listViewColumnExDescription.ImageName = "generic_notification_comment";
            this.listViewColumnExDescription.Parent = null;
            this.listViewColumnExDescription.VisibleIndex = 0;
            this.listViewColumnExDescription.Width = 200;
            // 
            // listViewColumnExScript
            // 
            this.listViewColumnExScript.ImageName = "policy_script_script";
            this.listViewColumnExScript.Parent = null;
            this.listViewColumnExScript.VisibleIndex = 0;
            this.listViewColumnExScript.Width = 100;
            // 
            // LogManagerMainPanel
            // 
            this.Controls.Add(bgPanel);
            this.Controls.Add(topPanel);
            this.Name = "LogManagerMainPanel";
            this.Size = new System.Drawing.Size(1062, 556);
            this.Load += new System.EventHandler(this.LogManagerMainPanel_Load);
            this.VisibleChanged += new System.EventHandler(this.LogManagerMainPanel_VisibleChanged);
            topPanel.ResumeLayout(false);
            bgPanel.ResumeLayout(false);
            splitterPanel1.ResumeLayout(false);
            groupBoxContainer1.ResumeLayout(false);
            groupBoxMsg.ResumeLayout(false);
            panelMsg.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(propertyListViewMessage)).EndInit();
            splitterPanel2.ResumeLayout(false);
            groupBoxContainer2.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            skControlBorder1.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            searchPanel.ResumeLayout(false);
            this.contextMenuStripSetState.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(propertyListViewConfig)).EndInit();
            this.ResumeLayout(false);

		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Container-owned components are released only when disposing is true, that is, from
			// an explicit Dispose rather than from finalization.
			if (disposing && components != null) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
#endregion Init Component

        #region Events

		/// <summary>
		/// Raised after this panel changes CategoriesLog.DBState: in RefreshLogs when the database
		/// reports a different state, and after a successful checkout, check-in or undo.
		/// </summary>
		public event EventHandler OnDbStateChanged;

		#endregion Events
		
#region LogMainPanel setter

        /// <summary>
        /// Write-only. A value that is not a LogCategories, null included, returns without touching
        /// _logs, the tree or the lock state.
        /// </summary>
        public Object Object
        {
            set
            {
                try
                {
                    if (value != null && value is VelraBex.Types.Monitoring.Logs.Resources.LogCategories)
                    {
                        _logs = value as VelraBex.Types.Monitoring.Logs.Resources.LogCategories;
                    }
                    else
                    {
                        return;
                    }
                    
                    // LoadComponent selects the first tree node, which raises AfterSelect and
                    // rebuilds the grid. ControlView then runs so that the lock state matches the
                    // newly assigned categories.
                    LoadComponent();
                    ControlView(_logs.IsCheckedOut);
                }
                catch
                {
                	// On any failure while loading, the panel falls back to the not-checked-out
                	// layout, which locks both grids.
                	ControlView(false);
                }
            }
        }
		
		private void LoadComponent()
		{
			try
			{
				this.treeViewListType.BeginUpdate();
				this.treeViewListType.Nodes.Clear();

		        int imageIndex = 0;
				foreach (LogCategory lcType in this._logs.LogType)
		        {
                    // Each node starts with image index 3 for both states. The next line overrides
                    // only ImageIndex with a running counter, so the third category gets
                    // ImageIndex 2 while SelectedImageIndex stays 3 until
                    // treeViewListType_AfterSelect copies ImageIndex over it.
                    TreeNode treenode = new TreeNode(DalsaVio._Localization.Messages.GetString(lcType.Name, true), 3, 3);
                    treenode.ImageIndex = imageIndex++;
		            // Every handler that works on the current category reads it back from
		            // SelectedNode.Tag, so the node keeps a reference to the LogCategory itself.
		            treenode.Tag = lcType;
		            this.treeViewListType.Nodes.Add(treenode);
		            treenode = null;
		        }
				this.treeViewListType.EndUpdate();
				// Selecting node 0 raises AfterSelect, which is what fills the filter grid after a
				// reload; with no categories, that step is skipped.
				if (this.treeViewListType.Nodes.Count > 0)
				{
					this.treeViewListType.SelectedNode = this.treeViewListType.Nodes[0];
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}
#endregion LogMainPanel setter
		

#region Init

		#region SkyrConstructor

		/// <summary>
		/// Only builds and localizes the controls. Categories are not read until the Load event
		/// runs RefreshLogs.
		/// </summary>
		public LogManagerMainPanel()
		{
			InitializeComponent();
			DalsavioLoadComponent();
		}

		/// <summary>
		/// Handles the static CtxStoredProcedures.BeforeChekinLog event and receives the category
		/// list about to be checked in as sender. It reads the current categories from the
		/// database, wraps the database copy and the pending copy in two DiffLogManager objects and
		/// compares them in that order. When the result has children, it pushes the first child to
		/// the database. It returns true when the comparison produced a result, and false when the
		/// read returned -1 or no result came back.
		/// </summary>
		private bool CtxStoredProcedures_BeforeChekinLog(ArrayList sender, System.EventArgs e)
		{
			string errorMessage = string.Empty;
		    ELegacyDBState outDBstate = ELegacyDBState.None;
		    ArrayList outLogCategoryList = new ArrayList();
            // Only a return of -1 is treated as a failed read; any other value proceeds to the
            // comparison.
            if (CtxStoredProcedures.GetLogsCategories(VelraBex.Core.Instance.DatabaseConnection, ref outLogCategoryList, ref outDBstate, ref errorMessage) != -1)
            {
                DiffLogManager diff1 = new DiffLogManager();
                diff1.AddLogs(outLogCategoryList);

                DiffLogManager diff2 = new DiffLogManager();
                diff2.AddLogs(sender);

                PluginsInterface.ISkyDiffItem diff = Core.Instance.DiffFactory.LaunchDifferentialComparison(diff1, diff2);
                if (diff != null)
                {
                    if (diff.HasChildren)
                    {
                        // Only the first child of the comparison result is pushed.
                        diff.GetChildren()[0].PushDiffInDataBase("", "UP", "LM");
                    }
                }
                return (diff != null);
            }
            return false;
		}

		/// <summary>
		/// Runs once, from the constructor. Setting the combo index to 0 raises
		/// comboBoxLang_SelectedIndexChanged, which with an empty grid only clears the message
		/// grid; MyInitComponent later moves the combo to the saved language.
		/// </summary>
		private void DalsavioLoadComponent()
		{
			if (comboBoxLang.Items.Count > 0)
			{
				comboBoxLang.SelectedIndex = 0;
			}

			// Each line built in propertyListViewConfig_AddLineFromFilter carries one option item
			// per FilterParams.MaxOptions, placed between the Smtp and Script items. Items line up
			// with columns by position, so these 15 columns, appended before Script and
			// Description, match those items only while the two counts agree.
			for (int i = 0; i < 15; i++)
			{
				ListViewColumnEx lvcex = new ListViewColumnEx();
				lvcex.Text = string.Empty;
				lvcex.ImageName = "generic_network_port";
				// Hidden at first; ShowCategoryColumn later shows as many of them as the selected
				// category's ColumnLength.
				lvcex.Invisible = true;
				this._listViewColumnExOption.Add(lvcex);
				this.propertyListViewConfig.Columns.Add(lvcex);
			}
			this.propertyListViewConfig.Columns.Add(this.listViewColumnExScript);
			this.propertyListViewConfig.Columns.Add(this.listViewColumnExDescription);

			this.groupBoxMsg.FontColor = DalsaVio._Controls.Drawing.Colors.GroupBoxSubTitle;
			this.groupBox1.FontColor = DalsaVio._Controls.Drawing.Colors.GroupBoxSubTitle;
			this.groupBoxMsg.HeaderFont = DalsaVio._Controls.Drawing.Fonts.GroupBoxTitleSmall;
			this.groupBox1.HeaderFont = DalsaVio._Controls.Drawing.Fonts.GroupBoxTitleSmall;

			// A failure while setting gradients is logged and does not stop the rest of the setup.
			try
			{
				groupBoxContainer1._GradientColor1 = DalsaVio._Controls.Drawing.Colors.Control;
				groupBoxContainer1._GradientColor2 = DalsaVio._Controls.Drawing.Colors.ControlLightLight;
				groupBoxContainer1.RecalculateGradients();

				groupBoxContainer2._GradientColor1 = DalsaVio._Controls.Drawing.Colors.Control;
				groupBoxContainer2._GradientColor2 = DalsaVio._Controls.Drawing.Colors.ControlLightLight;
				groupBoxContainer2.RecalculateGradients();
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e);
			}

		    // Every instance subscribes to this static event, so each panel's handler runs before
		    // a log check-in.
		    CtxStoredProcedures.BeforeChekinLog += new DatabaseUpdateEntityEventHandler<ArrayList>(CtxStoredProcedures_BeforeChekinLog);

			this.propertyListViewMessage.AutoResizeLastColumn = true;

			// Replaces the designer texts with localized ones. The column texts must be set before
			// the InitToolstripMenuItem calls below, which copy them into menu labels.
			this.toolBarExButtonCheckOut.Text = DalsaVio._Localization.Messages.GetString("__g_tbutton_checkout__", true);
			this.toolBarExButtonCheckIn.Text = DalsaVio._Localization.Messages.GetString("__g_tbutton_checkin__", true);
			this.toolBarExButtonUndo.Text = DalsaVio._Localization.Messages.GetString("__g_tbutton_undo__", true);
			this.toolBarExButtonRefresh.Text = DalsaVio._Localization.Messages.GetString("__g_tbutton_refresh__", true);
			this.toolBarExButtonAdd.ToolTipText = DalsaVio._Localization.Messages.GetString("__g_tbutton_add__", true);
			this.toolBarExButtonRemove.ToolTipText = DalsaVio._Localization.Messages.GetString("__g_tbutton_remove__", true);
			this.toolBarExButtonFillUp.ToolTipText = DalsaVio._Localization.Messages.GetString("__g_tbutton_fill_up__", true);
			this.toolBarExButtonUp.ToolTipText = DalsaVio._Localization.Messages.GetString("__g_tbutton_up__", true);
			this.toolBarExButtonDown.ToolTipText = DalsaVio._Localization.Messages.GetString("__g_tbutton_down__", true);
			this.toolBarExButtonFillDown.ToolTipText = DalsaVio._Localization.Messages.GetString("__g_tbutton_fill_down__", true);
			this.toolBarExButtonExport.ToolTipText = DalsaVio._Localization.Messages.GetString("__g_tbutton_export__", true);
			this.toolBarExButtonImport.ToolTipText = DalsaVio._Localization.Messages.GetString("__g_tbutton_load__", true);

			this.listViewColumnExState.Text = DalsaVio._Localization.Messages.GetString("__g_column_state__", true);
			this.listViewColumnExScript.Text = DalsaVio._Localization.Messages.GetString("__g_column_script_guid__", true);
			this.listViewColumnExDescription.Text = DalsaVio._Localization.Messages.GetString("__g_column_description__", true);
			this.listViewColumnExLog.Text = DalsaVio._Localization.Messages.GetString("__g_column_logtofile__", true);
			this.listViewColumnExDB.Text = DalsaVio._Localization.Messages.GetString("__g_column_logtodb__", true);
			this.listViewColumnExPop.Text = DalsaVio._Localization.Messages.GetString("__g_column_notification__", true);
			this.listViewColumnExSyslog.Text = DalsaVio._Localization.Messages.GetString("__g_column_syslog__", true);
			this.listViewColumnExSmtp.Text = DalsaVio._Localization.Messages.GetString("__g_column_smtp__", true);
			this.menuItemNew.Text = DalsaVio._Localization.Messages.GetString("__g_m_add__", true);
			this.menuItemImport.Text = DalsaVio._Localization.Messages.GetString("__g_m_import__", true);
			this.listViewColumnExType.Text = DalsaVio._Localization.Messages.GetString("__g_column_logtype__", true);
			this.listViewColumnExMessage.Text = DalsaVio._Localization.Messages.GetString("__g_column_logmsg__", true);

			this.groupBox1.Label = DalsaVio._Localization.Messages.GetString("__g_groupbox_lobmonitor1__", true);
			this.groupBoxMsg.Label = DalsaVio._Localization.Messages.GetString("__g_groupbox_lobmonitor2__", true);

			// Each set-state entry is bound to one destination column through its Tag, and
			// SetStateToSelectedLines reads that Tag to decide which FilterParams flag to change.
			this.InitToolstripMenuItem(toolStripMenuItemSetUI, this.listViewColumnExLog);
			this.InitToolstripMenuItem(toolStripMenuItemSetPopup, this.listViewColumnExPop);
			this.InitToolstripMenuItem(toolStripMenuItemSetDB, this.listViewColumnExDB);
			this.InitToolstripMenuItem(toolStripMenuItemSetSyslog, this.listViewColumnExSyslog);
			this.InitToolstripMenuItem(toolStripMenuItemSetSMTP, this.listViewColumnExSmtp);

			// Fills the shared script list before any filter line with a Script cell is shown.
			RefreshScriptList();
		}

		/// <summary>
		/// Builds one set-state entry labeled with the column's text and image, with Enabled and
		/// Disabled sub-items. The sub-items carry no column themselves; their click handlers find
		/// it by going up to this item through OwnerItem and reading its Tag.
		/// </summary>
		private void InitToolstripMenuItem(ToolStripMenuItem item, ListViewColumnEx assignedColumn)
		{
			item.Text = DalsaVio._Localization.Messages.FormatString("__g_set_selected_filters_value__", assignedColumn.Text);
			item.Image = Resources.GetBitmap(assignedColumn.ImageName);
			item.Tag = assignedColumn;
			// Enabled entry
			ToolStripMenuItem enabled = new ToolStripMenuItem(DalsaVio._Localization.Messages.GetString("enabled", true), Resources.GetBitmap("generic_notification_allowed"));
			enabled.Click += new EventHandler(this.toolstripMenuItemEnabled_Click);
			item.DropDownItems.Add(enabled);
			// Disabled entry
			ToolStripMenuItem disabled = new ToolStripMenuItem(DalsaVio._Localization.Messages.GetString("disabled", true), Resources.GetBitmap("generic_notification_block"));
			disabled.Click += new EventHandler(this.toolstripMenuItemDisabled_Click);
			item.DropDownItems.Add(disabled);
		}

		/// <summary>
		/// Applies an Enabled or Disabled value to one destination flag on every selected filter
		/// line. A missing sender, owner item or column tag makes it return silently, and a column
		/// that is none of the five destination columns changes nothing. The grid is only
		/// invalidated, not rebuilt; the lines keep the same FilterParams objects in their Tag.
		/// </summary>
		private void SetStateToSelectedLines(ToolStripMenuItem toolstrip, DalsaVio._Utils.eEnabledDisabled state)
		{
			if (toolstrip == null)
			{
				return;
			}
			ToolStripItem parent = toolstrip.OwnerItem;
			if (parent == null)
			{
				return;
			}
			ListViewColumnEx column = parent.Tag as ListViewColumnEx;
			if (column == null)
			{
				return;
			}

			foreach (ListViewLineEx line in this.propertyListViewConfig.SelectedLines)
			{
				FilterParams param = line.Tag as FilterParams;
				if (param != null)
				{
					if (column == this.listViewColumnExLog)
					{
						param.ToFile = state;
					}
					else if (column == this.listViewColumnExPop)
					{
						param.ToPopup = state;
					}
					else if (column == this.listViewColumnExDB)
					{
						param.ToDatabase = state;
					}
					else if (column == this.listViewColumnExSyslog)
					{
						param.ToSyslog = state;
					}
					else if (column == this.listViewColumnExSmtp)
					{
						param.ToSmtp = state;
					}
				}
			}
			this.propertyListViewConfig.Invalidate();
		}

		private void toolstripMenuItemDisabled_Click(object sender, System.EventArgs e)
		{
			this.SetStateToSelectedLines(sender as ToolStripMenuItem, eEnabledDisabled.Disabled);
		}

		private void toolstripMenuItemEnabled_Click(object sender, System.EventArgs e)
		{
			this.SetStateToSelectedLines(sender as ToolStripMenuItem, eEnabledDisabled.Enabled);
		}

		/// <summary>
		/// Runs from Load after RefreshLogs. The saved language index is applied only when it falls
		/// within the combo's items: with the five designer items, a saved 4 selects the last
		/// entry, while a saved 5 is ignored and index 0 stays. It also registers OnExitConsole so
		/// the current choice is written back to the settings on exit.
		/// </summary>
		private void MyInitComponent()
		{
			if (comboBoxLang.Items.Count > VelraBex.Core.Instance.Settings.LogManager.MessageVersionIndex)
			{
				comboBoxLang.SelectedIndex = VelraBex.Core.Instance.Settings.LogManager.MessageVersionIndex;
			}
			VelraBex.Core.Instance.Settings.OnExitConsole += OnExitConsole;
		}

		private void OnExitConsole()
		{
			VelraBex.Core.Instance.Settings.LogManager.MessageVersionIndex = comboBoxLang.SelectedIndex;
		}

		/// <summary>
		/// Sets toolbar and grid state from permissions and the check-out state. Without
		/// PERM_MANAGE_LOG, checkout is disabled, check-in and undo are hidden, the editing toolbar
		/// is off, and both grids are locked. Otherwise, checkout shows only while the database
		/// state is None and check-in only while checked out. Undo shows while checked out, or when
		/// the state is Locked and the user may break locks. Refresh and editing are enabled in
		/// opposite states. Example: not checked out, with DBState Locked and PERM_MANAGE_LOCK,
		/// hides checkout, shows undo and locks the grids.
		/// </summary>
		private void ControlView(bool Outted)
		{
			DalsaVio.VelraBex.Types.UserManagement.Permissions.PermissionCollection perms = VelraBex.Core.Instance.Permissions;
			if (!perms.IsPermitted(EPermission.PERM_MANAGE_LOG))
			{
				this.toolBarExButtonCheckOut.Enabled = false;
				this.toolBarExButtonCheckIn.Visible = false;
				this.toolBarExButtonUndo.Visible = false;
				this.toolBarExButtonRefresh.Enabled = true;
				this.toolBarEx2.Enabled = false;
				this.propertyListViewConfig.Locked = true;
				this.propertyListViewMessage.Locked = true;
			}
			else
			{
				this.toolBarExButtonCheckOut.Visible = (VelraBex.Core.Instance.CategoriesLog.DBState == ELegacyDBState.None);
				this.toolBarExButtonCheckIn.Visible = Outted;
				this.toolBarExButtonUndo.Visible = Outted || ((VelraBex.Core.Instance.CategoriesLog.DBState == ELegacyDBState.Locked) && perms.IsPermitted(EPermission.PERM_MANAGE_LOCK));
				this.toolBarExButtonRefresh.Enabled = (!Outted ? true : false);
				this.toolBarEx2.Enabled = Outted;
				this.propertyListViewConfig.Locked = (!Outted ? true : false);
				this.propertyListViewMessage.Locked = (!Outted ? true : false);
			}
			// Recomputes the per-selection button states; that method returns early while the grid
			// is locked.
			propertyListViewConfig_Refreshed(null, null);
		}

		#endregion SkyrConstructor
		
		/// <summary>
		/// Shows one filter's message for the language picked in the combo box. A missing
		/// translation is created empty and stored in the filter's TranslationCollection before
		/// display, so viewing a filter in a new language adds an entry for that language to it.
		/// ControlView then reapplies the lock to the message grid.
		/// </summary>
		private void ShowTranslation(FilterParams selectedParam)
		{
			if (selectedParam == null)
			{
				return;
			}
			
			try
			{
				string culture_name = this.comboBoxLang.Text;
				// The combo's text, such as "fr" or "pt-BR", is the key into the translation
				// collection.
				FilterMessage fm = selectedParam.TranslationCollection[culture_name] as FilterMessage;
				if (fm == null)
				{
					fm = new FilterMessage(culture_name);
					selectedParam.TranslationCollection[culture_name] = fm;
				}
				fm.AddLine(propertyListViewMessage);
				this.propertyListViewMessage.RefreshList();
				ControlView(_logs.IsCheckedOut);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		/// <summary>
		/// Copies the category's option column titles onto the option columns by position; titles
		/// beyond the number of option columns are skipped.
		/// </summary>
		private void ShowCategoryColumnText(LogCategory cat)
		{
			try
			{
				int count = 0;
				foreach (string s in cat.ColumnText)
				{
					if (this._listViewColumnExOption.Count > count)
					{
						ListViewColumnEx column = this._listViewColumnExOption[count] as ListViewColumnEx;
						if (column != null)
						{
							column.Text = s;
						}
					}
					++count;
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}
		
		/// <summary>
		/// Shows the first nbr option columns and hides the rest. With nbr 3, columns 0 to 2 become
		/// visible and 3 to 14 are hidden, because the post-increment compares nbr against each
		/// column's position.
		/// </summary>
		private void ShowCategoryColumn(int nbr)
		{
			int count = 0;
			foreach (ListViewColumnEx column in this._listViewColumnExOption)
			{
				if (column != null)
				{
					column.Visible = (nbr > count++);
				}
			}
		}
		
		/// <summary>
		/// Rebuilds the filter grid for one category. Both grids are cleared and the editing
		/// toolbar disabled first, so a null category leaves an empty panel with editing off.
		/// Otherwise, the option column titles and visibility follow the category, and each filter
		/// matching the search box text becomes a line. ControlView then re-enables editing when
		/// the categories are checked out.
		/// </summary>
		private void ShowCategory(LogCategory cat)
		{
			try
			{
				this.propertyListViewConfig.BeginRefresh();
				this.propertyListViewConfig.Lines.Clear();
				this.propertyListViewMessage.Lines.Clear();
				this.propertyListViewConfig.RefreshList();
				this.propertyListViewMessage.RefreshList();
				this.toolBarEx2.Enabled = false;

				if (cat == null)
				{
					return;
				}
				this.ShowCategoryColumnText(cat);
				this.ShowCategoryColumn((int)cat.ColumnLength);

				foreach (FilterParams filter in cat.Filters)
				{
					this.propertyListViewConfig_AddLineFromFilter(filter, cat.ColumnLength, textBoxSearch.Text);
				}
				this.propertyListViewConfig.RefreshList();
				ControlView(_logs.IsCheckedOut);
				this.propertyListViewConfig.EndRefresh();
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

        /// <summary>
        /// Replaces the static clipboard with new FilterParams built from the selected lines'
        /// filters. With no selection, the method returns before clearing, so the previous
        /// clipboard survives.
        /// </summary>
        private void CtrlC_Copy()
		{
			try
			{
				if (this.propertyListViewConfig == null || this.propertyListViewConfig.SelectedLines == null || this.propertyListViewConfig.SelectedLines.Count < 1)
				{
					return;
				}

				LogManagerMainPanel.clipboardCollectionFilter.Clear();
				foreach (ListViewLineEx line in this.propertyListViewConfig.SelectedLines)
				{
					FilterParams filter = line.Tag as FilterParams;
					if (filter != null)
					{
						FilterParams filter2 = new FilterParams(filter, true);
						LogManagerMainPanel.clipboardCollectionFilter.Add(filter2);
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		private void CtrlV_Paste()
		{
			try
			{
				if (this.propertyListViewConfig == null || this.propertyListViewConfig.Locked)
				{
					return;
				}
				if (this.treeViewListType == null || this.treeViewListType.SelectedNode == null)
				{
					return;
				}
				LogCategory cat = this.treeViewListType.SelectedNode.Tag as LogCategory;
				if (cat == null)
				{
					return;
				}
				int index = this.propertyListViewConfig.SelectedIndex + 1;
				foreach (FilterParams param in LogManagerMainPanel.clipboardCollectionFilter)
				{
					FilterParams filter = new FilterParams(param, true);
					if (index >= 0 && index < cat.Filters.Count)
					{
						cat.Filters.Insert(index, filter);
					}
					else
					{
						cat.Filters.Add(filter);
					}
				}
				this.ShowCategory(cat);
				this.propertyListViewConfig.SetSelection(index);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}
		
		/// <summary>
		/// Filters that were selected before a grid rebuild. BackupSelectedLines fills it, and
		/// RestaureSelectedLines consumes and empties it.
		/// </summary>
		private ArrayList backupselectedlines = new ArrayList();
        private void BackupSelectedLines()
        {
            try
            {
                // When the grid has no lines, the backup is left as it was rather than cleared.
                if (this.propertyListViewConfig.Lines != null && this.propertyListViewConfig.Lines.Count > 0)
                {
                    this.backupselectedlines.Clear();
                    foreach (ListViewLineEx line in this.propertyListViewConfig.SelectedLines)
                    {
                        FilterParams param = line.Tag as FilterParams;
                        if (param != null)
                        {
                            this.backupselectedlines.Add(param);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// After a rebuild, reselects every line whose filter equals one of the backed-up filters,
        /// comparing with FilterParams.Equals. It then empties the backup so that it is applied
        /// only once.
        /// </summary>
        private void RestaureSelectedLines()
        {
            try
            {
                foreach (ListViewLineEx line in this.propertyListViewConfig.Lines)
                {
                    FilterParams param2 = line.Tag as FilterParams;
                    if (param2 != null)
                    {
                        foreach (FilterParams param in this.backupselectedlines)
                        {
                            if (param2.Equals(param))
                            {
                                this.propertyListViewConfig.SelectedLines.Add(line);
                                line.Selected = true;
                                break;
                            }
                        }
                    }
                }
                this.backupselectedlines.Clear();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

		/// <summary>
		/// Rebuilds the static script list used by ScriptGuidTypeConverter. On first use, it
		/// creates the list and initializes the None entry. Every call then clears the list, puts
		/// None first, adds all script GPOs of the current environment and sorts the whole list
		/// with SKGpoNameComparer.
		/// </summary>
		private void RefreshScriptList()
		{
			if (VelraBex.Types.CustomTypeConverters.ScriptGuidTypeConverter.ScriptList == null)
			{
				VelraBex.Types.CustomTypeConverters.ScriptGuidTypeConverter.None.Guid = System.Guid.Empty;
				VelraBex.Types.CustomTypeConverters.ScriptGuidTypeConverter.None.Name = string.Empty;
				VelraBex.Types.CustomTypeConverters.ScriptGuidTypeConverter.ScriptList = new System.Collections.Generic.List<SKGpo>();
			}

			VelraBex.Types.CustomTypeConverters.ScriptGuidTypeConverter.ScriptList.Clear();
			VelraBex.Types.CustomTypeConverters.ScriptGuidTypeConverter.ScriptList.Add(VelraBex.Types.CustomTypeConverters.ScriptGuidTypeConverter.None);
			foreach (VelraBex.Types.SKGpo oneScript in DalsaVio.VelraBex.Services.Gpo.ListGpoFromGpoTypeByEnvironment(VelraBex.Types.GpoType.Script, VelraBex.Core.Instance.CurrentEnvironment))
			{
				VelraBex.Types.CustomTypeConverters.ScriptGuidTypeConverter.ScriptList.Add(oneScript);
			}
			(VelraBex.Types.CustomTypeConverters.ScriptGuidTypeConverter.ScriptList as System.Collections.Generic.List<SKGpo>).Sort(new VelraBex.Types.SKGpoNameComparer());
		}

		/// <summary>
		/// Reloads the categories from the database and redraws the panel. It saves the selected
		/// tree index and reads the categories into CategoriesLog along with the lock owner and
		/// state. OnDbStateChanged fires only if the state changed. The Object setter then rebuilds
		/// the tree, which selects node 0, and the saved index is reselected if still in range:
		/// node 2 with three categories returns to node 2, while with two categories node 0 stays.
		/// </summary>
		private void RefreshLogs()
		{
			try
			{
				RefreshScriptList();
				if (this.treeViewListType != null && this.treeViewListType.SelectedNode != null)
				{
					_treeviewSelectedIndex = this.treeViewListType.SelectedNode.Index;
				}
				ArrayList cats = VelraBex.Core.Instance.CategoriesLog.LogType;
				ELegacyDBState newState = ELegacyDBState.None;
				string owner = string.Empty;
				CtxStoredProcedures.GetLogsCategories(VelraBex.Core.Instance.DatabaseConnection, ref cats, ref newState, ref owner);
				// LockOwner is what the undo confirmation names when breaking a lock.
				VelraBex.Core.Instance.CategoriesLog.LockOwner = owner;
				if (newState != VelraBex.Core.Instance.CategoriesLog.DBState)
				{
					VelraBex.Core.Instance.CategoriesLog.DBState = newState;
					this.OnDbStateChanged?.Invoke(this, EventArgs.Empty);
				}
				this.Object = VelraBex.Core.Instance.CategoriesLog;
				if (_treeviewSelectedIndex < this.treeViewListType.Nodes.Count)
				{
					this.treeViewListType.SelectedNode = this.treeViewListType.Nodes[_treeviewSelectedIndex];
				}
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e);
			}
		}

		private void LogManagerPanel_Refresh(object sender, System.EventArgs e)
		{
			this.RefreshLogs();
		}

		/// <summary>
		/// RefreshLogs comes first so that when MyInitComponent changes the language, the message
		/// refresh it triggers runs against the loaded categories.
		/// </summary>
		private void LogManagerMainPanel_Load(object sender, System.EventArgs e)
		{
			try
			{
				this.RefreshLogs();
				this.MyInitComponent();
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

#endregion Init

#region Events
		
		/// <summary>
		/// Copies ImageIndex into SelectedImageIndex so a selected node keeps its own icon instead
		/// of index 3 from LoadComponent. A node without a tag clears the panel through
		/// ShowCategory(null).
		/// </summary>
		private void treeViewListType_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			try
			{
				if (e == null || e.Node == null || e.Node.Tag == null)
				{
					this.ShowCategory(null);
					return;
				}
				e.Node.SelectedImageIndex = e.Node.ImageIndex;
				LogCategory lc = e.Node.Tag as LogCategory;
				this.ShowCategory(lc);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		/// <summary>
		/// The message grid follows only the first selected line; with several lines selected, the
		/// other lines' translations are not shown. Button states are recomputed at the end whether
		/// or not anything is selected.
		/// </summary>
		private void propertyListViewConfig_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				ListViewLineEx selectedLine = null;
				this.propertyListViewMessage.Lines.Clear();
				this.propertyListViewMessage.RefreshList();
				if (this.propertyListViewConfig.SelectedLines.Count > 0)
				{
					selectedLine = this.propertyListViewConfig.SelectedLines[0];
					FilterParams selectedParam;
					if (selectedLine != null)
					{
						selectedParam = selectedLine.Tag as FilterParams;
						this.ShowTranslation(selectedParam);
					}
				}
				this.propertyListViewConfig_Refreshed(sender, e);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		/// <summary>
		/// Keys are ignored while the grid is locked, copy included. Delete asks for confirmation,
		/// unlike the cut menu entry.
		/// </summary>
		private void propertyListViewConfig_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			try
			{
				if (this.propertyListViewConfig.Locked)
				{
					return;
				}

				if (e.KeyCode == Keys.Delete)
				{
					this.RemoveFilter(this.propertyListViewConfig, true);
				}
				else if (e.KeyCode == Keys.C && e.Control)
				{
					this.CtrlC_Copy();
				}
				else if (e.KeyCode == Keys.V && e.Control)
				{
					this.CtrlV_Paste();
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}
		
		/// <summary>
		/// Adds one grid line for a filter unless it fails ContainsString for the search text.
		/// nbrOption, the category's option count, is capped at FilterParams.MaxOptions before use.
		/// The line receives the grid's Lines collection at construction and is not added anywhere
		/// else here. Items pair with columns by position, so their order must follow the grid's
		/// column order: eight fixed items, then the option items, Script and Description.
		/// </summary>
		public void propertyListViewConfig_AddLineFromFilter(FilterParams parameters, uint nbrOption, string filter)
		{
			if (nbrOption < 0)
			{
				nbrOption = 0;
			}
			if (nbrOption > FilterParams.MaxOptions)
			{
				nbrOption = FilterParams.MaxOptions;
			}

			if (this.propertyListViewConfig == null)
			{
				return;
			}
			if (!parameters.ContainsString(filter, nbrOption))
			{
				return;
			}
			
			ListViewLineEx newLine = new ListViewLineEx(22, this.propertyListViewConfig.Lines, parameters);
			newLine.Items.Add(new ListViewItemEx("State"));
			newLine.Items.Add(new ListViewItemEx("Actions"));
			newLine.Items.Add(new ListViewItemEx("Status"));
			newLine.Items.Add(new ListViewItemEx("ToFile"));
			newLine.Items.Add(new ListViewItemEx("ToPopup"));
			newLine.Items.Add(new ListViewItemEx("ToDatabase"));
			newLine.Items.Add(new ListViewItemEx("ToSyslog"));
			newLine.Items.Add(new ListViewItemEx("ToSmtp"));
			// Once i passes nbrOption, every later option item is grayed: with nbrOption 3,
			// Option1 to Option3 stay normal and Option4 onward are grayed.
			eItemInfo attribut = eItemInfo.NONE;
			for (long i = 1; i <= (long)FilterParams.MaxOptions; i++)
			{
				if (nbrOption < i)
				{
					attribut = eItemInfo.GRAYED;
				}
				newLine.Items.Add(new ListViewItemEx("Option" + i, attribut, false));
			}
			newLine.Items.Add(new ListViewItemEx("Script"));
			newLine.Items.Add(new ListViewItemEx("Description"));
			newLine.Italic = (parameters.IsNewFilter) ? true : false;
		}

		/// <summary>
		/// Re-running the selection handler reloads the message grid in the newly chosen language.
		/// </summary>
		private void comboBoxLang_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				this.propertyListViewConfig_SelectedIndexChanged(sender, e);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		private void contextMenuCCPD1_MenuCopy(object sender, System.EventArgs e)
		{
			try
			{
				this.CtrlC_Copy();
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		/// <summary>
		/// Cut is a copy followed by removal without a confirmation prompt; the removed filters
		/// still go to _deletedLog.
		/// </summary>
		private void contextMenuCCPD1_MenuCut(object sender, System.EventArgs e)
		{
			try
			{
				this.CtrlC_Copy();
				this.RemoveFilter(this.propertyListViewConfig, false);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		private void contextMenuCCPD1_MenuPaste(object sender, System.EventArgs e)
		{
			try
			{
				this.CtrlV_Paste();
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		#endregion Events

#region ToolBar

		/// <summary>
		/// Returns 1 when the database checkout succeeded, 0 when the user is permitted but
		/// CheckOutLogs returned non-zero, and -1 when permission is missing or an exception was
		/// logged. On success, the pending deletion list is cleared, the state becomes Outted and
		/// OnDbStateChanged fires. The reload runs between saving and restoring the selection, so
		/// the same filters stay selected.
		/// </summary>
		private int CheckOutLog(object sender, System.EventArgs e)
		{
			try
			{
				if (VelraBex.Core.Instance.Permissions.IsPermitted(EPermission.PERM_MANAGE_LOG))
				{
					if (CtxStoredProcedures.CheckOutLogs(VelraBex.Core.Instance.DatabaseConnection) == 0)
					{
					    this.BackupSelectedLines();
					    this._deletedLog.Clear();
						VelraBex.Core.Instance.CategoriesLog.DBState = ELegacyDBState.Outted;
						this.OnDbStateChanged?.Invoke(this, EventArgs.Empty);
						this.RefreshLogs();
					    this.RestaureSelectedLines();
                        return 1;
					}
				}
				else
				{
					this.toolBarExButtonCheckOut.Enabled = false;
                    return -1;
				}
                return 0;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
            return -1;
		}

		/// <summary>
		/// Removes the selected lines' filters from the selected category and records each one in
		/// _deletedLog for the next check-in. A confirmation is asked only when confirm is true.
		/// Each removal has its own try, so a failure on one line is logged and the rest are still
		/// removed; the grid is rebuilt at the end.
		/// </summary>
		private void RemoveFilter(PropertyListView pl, bool confirm)
		{
			try
			{
				if (this.treeViewListType == null || this.treeViewListType.SelectedNode == null)
				{
					return;
				}
				LogCategory cat = this.treeViewListType.SelectedNode.Tag as LogCategory;
				if (cat == null)
				{
					return;
				}

			    ListViewLineCollectionEx lines = pl.SelectedLines;
				if (lines.Count <= 0)
				{
					return;
				}
				if (confirm && MessageBoxes.ShowQuestionYesNo(this, DalsaVio._Localization.Messages.GetString("Remove selected item(s) ?", true)) != DialogResult.Yes)
				{
					return;
				}
				
				foreach (ListViewLineEx line in lines)
				{
				    try
				    {
				        FilterParams prm = line.Tag as FilterParams;
				        cat.Filters.Remove(prm);
				        this._deletedLog.Add(prm);
				    }					    
				    catch (Exception ex)
				    {
				        Logger.Instance.ShowException(ex);
				    }
				}
				ShowCategory(cat);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		/// <summary>
		/// Checks in the edited categories. The database state is read again first: if it is no
		/// longer Outted, for instance because the check-out was undone elsewhere, a warning is
		/// logged and nothing is sent. Ranks are computed on the categories right before
		/// CheckinLogs receives them together with the deletion list.
		/// </summary>
		private void toolBarExButtonCheckIn_Click(object sender, System.EventArgs e)
		{
			try
			{
				ArrayList outLogCategoryList = new ArrayList();
				ELegacyDBState outDBstate = ELegacyDBState.None;
                string err = string.Empty;
				CtxStoredProcedures.GetLogsCategories((VelraBex.Core.Instance.DatabaseConnection), ref outLogCategoryList, ref outDBstate, ref err);
				if (outDBstate != ELegacyDBState.Outted)
				{
					Logger.Instance.LogUserMessage(DalsaVio._Localization.Messages.GetString("__g_logs_validated_remotely__", true), eMessageSeverity.WARNING);
					return;
				}
				
			    VelraBex.Core.Instance.CategoriesLog.ComputeRanks();
			    LogCheckInState result = CtxStoredProcedures.CheckinLogs(VelraBex.Core.Instance.DatabaseConnection, VelraBex.Core.Instance.CategoriesLog.LogType, this._deletedLog);
			    // Success is judged by enum order: any result greater than ErrorUnhandledException
			    // counts, so the error values must stay at or below it. On success, the state
			    // returns to None, the deletion list is cleared and the panel reloads; on failure,
			    // the deletion list is kept for another attempt.
			    if (result > LogCheckInState.ErrorUnhandledException)
			    {
			        BackupSelectedLines();
			        VelraBex.Core.Instance.CategoriesLog.DBState = ELegacyDBState.None;
			        this.OnDbStateChanged?.Invoke(this, EventArgs.Empty);

			        this._deletedLog.Clear();
			        this.RefreshLogs();
			        this.RestaureSelectedLines();

			        // Only HasChanges triggers the server notification.
			        if (result == DalsaVio.VelraBex.Types.Monitoring.Logs.LogCheckInState.HasChanges)
			        {
			            Server.NotifyServerRessourcesChange();
			        }
			    }
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		private void toolBarExButtonCheckOut_Click(object sender, System.EventArgs e)
		{
		    this.CheckOutLog(sender, e);
		}

		/// <summary>
		/// Undoes a check-out. When the state is Locked and this user may break locks, a warning
		/// naming the lock owner is shown and the undo is forced; otherwise, the user confirms
		/// losing their changes. The database state is then re-read, and the undo runs if that
		/// state is Outted or the undo is forced; in every other case, the panel just reloads.
		/// </summary>
		private void toolBarExButtonUndo_Click(object sender, System.EventArgs e)
		{
			try
			{
			    bool bForceCheckOut = false;
				if (VelraBex.Core.Instance.CategoriesLog.DBState == ELegacyDBState.Locked && VelraBex.Core.Instance.Permissions.IsPermitted(EPermission.PERM_MANAGE_LOCK))
				{
                    if (MessageBoxes.ShowWarningYesNo(this, DalsaVio._Localization.Messages.FormatString("__g_logs_confirm_break_lock__", VelraBex.Core.Instance.CategoriesLog.LockOwner)) != DialogResult.Yes)
                    {
                        return;
                    }
					bForceCheckOut = true;
				}
				else
				{
				    if (MessageBoxes.ShowQuestionYesNo(this, DalsaVio._Localization.Messages.GetString("Are you sure you want undo check out and loose all your changes ?", true)) !=
				        DialogResult.Yes)
				    {
				        return;
				    }
				}
				ArrayList outLogCategoryList = new ArrayList();
				ELegacyDBState outDBstate = ELegacyDBState.None;
                string err = string.Empty;
				CtxStoredProcedures.GetLogsCategories((VelraBex.Core.Instance.DatabaseConnection), ref outLogCategoryList, ref outDBstate, ref err);
				if (outDBstate == ELegacyDBState.Outted || bForceCheckOut)
				{
					if (CtxStoredProcedures.UndoCheckOutLogs(VelraBex.Core.Instance.DatabaseConnection) == 0)
					{
					    this.BackupSelectedLines();
						VelraBex.Core.Instance.CategoriesLog.DBState = ELegacyDBState.None;
						this.OnDbStateChanged?.Invoke(this, EventArgs.Empty);
						this.RefreshLogs();
					    this._deletedLog.Clear();
					    this.RestaureSelectedLines();
					}
				}
				else
				{
					RefreshLogs();
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}
        
		private void toolBarExButtonAdd_Click(object sender, System.EventArgs e)
		{
			try
			{
				int index = this.propertyListViewConfig.Lines.Count;
				LogCategory cat = (this.treeViewListType.SelectedNode.Tag as LogCategory);
				if (cat == null)
				{
					return;
				}
				FilterParams filter = new FilterParams(true);
				filter.AssignColumText(cat.ColumnText);
				if (this.propertyListViewConfig != null && this.propertyListViewConfig.SelectedLines.Count > 0)
				{
					index = this.propertyListViewConfig.SelectedIndex;
					if (index >= 0 && index < cat.Filters.Count)
					{
						cat.Filters.Insert(index, filter);
					}
					else
					{
						cat.Filters.Add(filter);
					}
				}
				else
				{
					cat.Filters.Add(filter);
				}
				this.ShowCategory(cat);
				this.propertyListViewConfig.SetSelection(index);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		private void toolBarExButtonRemove_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.RemoveFilter(this.propertyListViewConfig, true);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		/// <summary>
		/// Moves the selected filters one place up in the category, then rebuilds the grid with the
		/// selection kept.
		/// </summary>
		private void toolBarExButtonUp_Click(object sender, System.EventArgs e)
		{
			if (this.treeViewListType.SelectedNode == null)
			{
				return;
			}
			LogCategory cat = this.treeViewListType.SelectedNode.Tag as LogCategory;
			if (cat == null)
			{
				return;
			}
			DalsaVioCollectionBase filters = cat.Filters;
			this.MoveUp(filters);
			this.RefreshPropertyListViewConfig();
		}

		/// <summary>
		/// Moves the selected filters one place down in the category, then rebuilds the grid with
		/// the selection kept.
		/// </summary>
		private void toolBarExButtondown_Click(object sender, System.EventArgs e)
		{
			if (this.treeViewListType.SelectedNode == null)
			{
				return;
			}
			LogCategory cat = this.treeViewListType.SelectedNode.Tag as LogCategory;
			if (cat == null)
			{
				return;
			}
			DalsaVioCollectionBase filters = cat.Filters;
			this.MoveDown(filters);
			this.RefreshPropertyListViewConfig();
		}

		/// <summary>
		/// The anchor is taken one line above the first selected line.
		/// </summary>
		private void MoveUp(DalsaVioCollectionBase collection)
		{
			FilterParams paramToInsertBefore;
			if (this.computeAbsoluteFilterParamToInsertBefore(collection, -1, out paramToInsertBefore))
			{
				this.MoveLines(paramToInsertBefore, collection);
			}
		}
		
		/// <summary>
		/// The anchor is taken one line below the last selected line.
		/// </summary>
		private void MoveDown(DalsaVioCollectionBase collection)
		{
			FilterParams paramToInsertBefore;
			if (this.computeAbsoluteFilterParamToInsertBefore(collection, 1, out paramToInsertBefore))
			{
				this.MoveLines(paramToInsertBefore, collection);
			}
		}
		
		/// <summary>
		/// Anchors on the first grid line with insertion before it, which moves the selected block
		/// to the top.
		/// </summary>
		private void FillUp(DalsaVioCollectionBase collection)
		{
			FilterParams paramToInsertBefore;
			if (this.getFilterParamToInsertBefore(collection, this.propertyListViewConfig.Lines[0].Tag as FilterParams, out paramToInsertBefore, false))
			{
				this.MoveLines(paramToInsertBefore, collection);
			}
		}
		
		/// <summary>
		/// Anchors on the last grid line with insertion after it; past the end, the anchor is null
		/// and the block is appended.
		/// </summary>
		private void FillDown(DalsaVioCollectionBase collection)
		{
			FilterParams paramToInsertBefore;
			if (this.getFilterParamToInsertBefore(collection, this.propertyListViewConfig.Lines[this.propertyListViewConfig.Lines.Count - 1].Tag as FilterParams, out paramToInsertBefore, true))
			{
				this.MoveLines(paramToInsertBefore, collection);
			}
		}
		
		/// <summary>
		/// Finds the filter before which the selected block should be reinserted. Moving up uses
		/// the first selected line and moving down the last, and the offset is applied and clamped
		/// to the grid. Example with A B C D: selecting C and moving up gives anchor B and
		/// insertion before B, so the result is A C B D. Selecting B and moving down gives anchor C
		/// and insertion after C, that is, before D, again A C B D. No selection or a zero offset
		/// returns false.
		/// </summary>
		private bool computeAbsoluteFilterParamToInsertBefore(DalsaVioCollectionBase collection, int relativeOffset, out FilterParams paramToInsertBefore)
		{
			paramToInsertBefore = null;
			if (this.propertyListViewConfig.SelectedLines.Count == 0)
			{
				return false;
			}
			if (relativeOffset == 0)
			{
				return false;
			}
			
			ListViewLineEx firstSelectedLine = this.propertyListViewConfig.SelectedLines[0];
			if (relativeOffset > 0)
			{
				firstSelectedLine = this.propertyListViewConfig.SelectedLines[this.propertyListViewConfig.SelectedLines.Count - 1];
			}
			
			int newFirstSelectedLineIndex = this.propertyListViewConfig.Lines.IndexOf(firstSelectedLine) + relativeOffset;
			if (newFirstSelectedLineIndex < 0)
			{
				newFirstSelectedLineIndex = 0;
			}
			if (newFirstSelectedLineIndex >= this.propertyListViewConfig.Lines.Count)
			{
				newFirstSelectedLineIndex = this.propertyListViewConfig.Lines.Count - 1;
			}
			
			ListViewLineEx lineIntentedToBeFirstSelected = this.propertyListViewConfig.Lines[newFirstSelectedLineIndex];
			
			//// The insertion should be done before the filterParam corresponding to this line if the offset is negative
			//// until it is done after the filteParam corresponding to this line if the offset is positive
			return this.getFilterParamToInsertBefore(collection, lineIntentedToBeFirstSelected.Tag as FilterParams, out paramToInsertBefore, (relativeOffset > 0));
		}

		/// <summary>
		/// Turns an anchor filter into the filter to insert before, or into null for the end. If
		/// the anchor itself is selected, it scans forward to the first unselected filter. Example:
		/// A B C D with A selected and moved up clamps to A, which is selected, so the scan settles
		/// on B and the order stays A B C D. Returns false only when the anchor is not in the
		/// collection.
		/// </summary>
		private bool getFilterParamToInsertBefore(DalsaVioCollectionBase collection, FilterParams tag, out FilterParams paramToInsertBefore, bool after)
		{
			paramToInsertBefore = null;
		    int indexOfParamToInsertBefore = collection.IndexOf(tag);
			if (indexOfParamToInsertBefore < 0)
			{
				return false;
			}
			
			int indexOfInsertion = indexOfParamToInsertBefore;
			if (after)
			{
				indexOfInsertion++;
			}
			
			if (this.findTagInSelectedLines(collection[indexOfParamToInsertBefore] as FilterParams))
			{
				for (;indexOfParamToInsertBefore >= 0 && indexOfParamToInsertBefore < collection.Count;indexOfParamToInsertBefore++)
				{
					if (!this.findTagInSelectedLines(collection[indexOfParamToInsertBefore] as FilterParams))
					{
						indexOfInsertion = indexOfParamToInsertBefore;
						break;
					}
				}
			}
			
			// An index equal to the count means insertion at the end, reported as a null filter
			// with success.
			if (indexOfInsertion == collection.Count)
			{
				paramToInsertBefore = null;
				return true;
			}
			
			paramToInsertBefore = collection[indexOfInsertion] as FilterParams;
			return true;
		}
		
		/// <summary>
		/// Compares with the line tag's Equals, the same comparison used when restoring selections.
		/// </summary>
		private bool findTagInSelectedLines(FilterParams tag)
		{
			foreach (ListViewLineEx line in this.propertyListViewConfig.SelectedLines)
			{
				if (line.Tag.Equals(tag))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Removes every selected filter from the collection, then reinserts them as one block, in
		/// selection order, at the anchor's new index. A null anchor, or one no longer in the
		/// collection because it was itself removed, puts the block at the end.
		/// </summary>
		private void MoveLines(FilterParams paramToInsertBefore, DalsaVioCollectionBase collection)
		{
			DalsaVioCollectionBase selected = new DalsaVioCollectionBase();
			foreach (ListViewLineEx line in this.propertyListViewConfig.SelectedLines)
			{
				FilterParams prm = line.Tag as FilterParams;
				collection.Remove(prm);
				selected.Add(prm);
			}
			
			int insertionIndex = collection.Count;
			if (paramToInsertBefore != null && collection.IndexOf(paramToInsertBefore) >= 0)
			{
				insertionIndex = collection.IndexOf(paramToInsertBefore);
			}
			
			collection.InsertRange(insertionIndex, selected);
		}
		
		private void toolBarExButtonFillUp_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (this.treeViewListType.SelectedNode == null)
				{
					return;
				}
				LogCategory cat = this.treeViewListType.SelectedNode.Tag as LogCategory;
				if (cat == null)
				{
					return;
				}
				DalsaVioCollectionBase filters = cat.Filters;
				this.FillUp(filters);
				this.RefreshPropertyListViewConfig();
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		private void toolBarExButtonFillDown_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (this.treeViewListType.SelectedNode == null)
				{
					return;
				}
				LogCategory cat = this.treeViewListType.SelectedNode.Tag as LogCategory;
				if (cat == null)
				{
					return;
				}
				DalsaVioCollectionBase filters = cat.Filters;
				this.FillDown(filters);
				this.RefreshPropertyListViewConfig();
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}
		
		/// <summary>
		/// Rebuilds the grid while keeping the selection. It saves the selected filters, redraws
		/// the category, reselects the matching lines and rebuilds the grid's selection lists. It
		/// then scrolls the first selected line into view and refreshes the button states.
		/// </summary>
		private void RefreshPropertyListViewConfig()
		{
            this.BackupSelectedLines();
			LogCategory cat = this.treeViewListType.SelectedNode.Tag as LogCategory;
			if (cat == null)
			{
				return;
			}
			this.ShowCategory(cat);
            this.RestaureSelectedLines();
			this.propertyListViewConfig.RebuildSelectedLists();
			//// Scroll to the line that has been selected
			this.propertyListViewConfig.ShowLineAt(this.propertyListViewConfig.Lines.IndexOf(this.propertyListViewConfig.SelectedLines[0]));
			this.propertyListViewConfig_Refreshed(null, null);
		}
		
		/// <summary>
		/// Enables the per-selection buttons from the current lines, and is skipped while the grid
		/// is locked so ControlView's state stands. Remove, export and set-state need a selection;
		/// up and down also need at least two lines; fill up and fill down need at least three.
		/// Example: two lines with one selected enables up and down but not the fill buttons.
		/// </summary>
		private void propertyListViewConfig_Refreshed(object sender, System.EventArgs e)
		{
			if (this.propertyListViewConfig.Locked)
			{
				return;
			}
			
			bool isComponentSelected = this.propertyListViewConfig.SelectedLines.Count > 0;
			this.toolBarExButtonRemove.Enabled = isComponentSelected;
			this.toolBarExButtonExport.Enabled = isComponentSelected;
			this.toolBarExButtonSetState.Enabled = isComponentSelected;
			bool isMultipleComponentsUnselected = this.propertyListViewConfig.Lines.Count > 1 && isComponentSelected;
			this.toolBarExButtonUp.Enabled = isMultipleComponentsUnselected;
			this.toolBarExButtonDown.Enabled = isMultipleComponentsUnselected;
			bool isAtLeastThreeComponentsUnselected = this.propertyListViewConfig.Lines.Count > 2 && isMultipleComponentsUnselected;
			this.toolBarExButtonFillUp.Enabled = isAtLeastThreeComponentsUnselected;
			this.toolBarExButtonFillDown.Enabled = isAtLeastThreeComponentsUnselected;
			this.Invalidate();
		}

		/// <summary>
		/// When not checked out, the panel reloads from the database; while checked out, only the
		/// script list is refreshed, so the categories being edited are not re-read.
		/// </summary>
		private void LogManagerMainPanel_VisibleChanged(object sender, System.EventArgs e)
		{
		    if (VelraBex.Core.Instance.CategoriesLog.DBState != ELegacyDBState.Outted)
			{
                this.RefreshLogs();
                return;
			}
		    this.RefreshScriptList();
		}

		/// <summary>
		/// Double-clicking the grid while not checked out tries a checkout, under the same
		/// permission check as the button.
		/// </summary>
		private void propertyListViewConfig_DoubleClick(object sender, System.EventArgs e)
		{
			if (VelraBex.Core.Instance.CategoriesLog.DBState != ELegacyDBState.Outted)
			{
				this.CheckOutLog(sender, e);
			}
		}

		#endregion ToolBar

		/// <summary>
		/// Writes only the selected filters, under a DalsaVio root with a collection element. Import
		/// reads that same layout.
		/// </summary>
		private void toolBarExButtonExport_Click(object sender, System.EventArgs e)
		{
			try
			{
				LogCategory cat = this.treeViewListType.SelectedNode.Tag as LogCategory;
				if (cat != null)
				{
                    using (SaveFileDialog sfd = FileDialogFactory.CreateSaveFileDialog())
                    {
                        sfd.Filter = "lfxml files (*.lfxml)|*.lfxml|*.*|*.*";
                        if (sfd.ShowDialog(this) == DialogResult.OK)
                        {
                            // Only lines whose Tag is a FilterParams are exported, in selection
                            // order.
                            List<FilterParams> list = new List<FilterParams>();
                            foreach (ListViewLineEx line in this.propertyListViewConfig.SelectedLines)
                            {
                                FilterParams item = line.Tag as FilterParams;
                                if (item != null)
                                {
                                    list.Add(item);
                                }
                            }
                            // The writer creates or overwrites the chosen file as UTF-8, and the
                            // using block closes it even if writing fails.
                            using (XmlTextWriter xmlWriter = new XmlTextWriter(sfd.FileName, Encoding.UTF8))
                            {
                                xmlWriter.WriteStartDocument();
                                xmlWriter.WriteStartElement("DalsaVio");
                                XmlUtils.WriteToXml<FilterParams>(list, "collection", xmlWriter);
                                xmlWriter.WriteEndElement();
                                xmlWriter.WriteEndDocument();
                            }
                        }
                    }
                }
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		private void toolBarExButtonImport_Click(object sender, System.EventArgs e)
		{
			try
			{
				LogCategory cat = this.treeViewListType.SelectedNode.Tag as LogCategory;
				if (cat != null)
				{
                    using (OpenFileDialog ofd = FileDialogFactory.CreateOpenFileDialog())
                    {
                        ofd.Filter = "lfxml files (*.lfxml)|*.lfxml|*.*|*.*";
                        if (ofd.ShowDialog(this) == DialogResult.OK)
                        {
                            XmlDocument xmlDoc = new XmlDocument();
                            // A null resolver stops the parser from loading external resources
                            // such as DTDs or entities.
                            xmlDoc.XmlResolver = null;
                            List<FilterParams> filters = new List<FilterParams>();
                            if (!File.Exists(ofd.FileName))
                            {
                                return;
                            }
                            xmlDoc.Load(ofd.FileName);
                            // The file must have a DalsaVio root element as written by export;
                            // otherwise, nothing is imported.
                            XmlNode node = xmlDoc.SelectSingleNode("DalsaVio");
                            if (node == null)
                            {
                                return;
                            }
                            XmlUtils.CallFromXml(filters, "collection", node);
                            foreach (FilterParams filter in filters)
                            {
                                // A filter already in the category, as found by FilterFind, is
                                // replaced in place and keeps its position; all others are
                                // appended.
                                int index = cat.FilterFind(filter);
                                if (index < 0)
                                {
                                    cat.Filters.Add(filter);
                                }
                                else
                                {
                                    cat.Filters[index] = filter;
                                }
                            }
                            ShowCategory(cat);
                        }
                    }
                }
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		/// <summary>
		/// Rebuilds only the filter lines against the new search text, leaving the column setup,
		/// the message grid and the lock state as they were.
		/// </summary>
		private void textBoxSearch_TextChanged(object sender, System.EventArgs e)
		{
			LogCategory cat = this.treeViewListType.SelectedNode.Tag as LogCategory;
			this.propertyListViewConfig.BeginRefresh();
			this.propertyListViewConfig.Lines.Clear();
			foreach (FilterParams filter in cat.Filters)
			{
				this.propertyListViewConfig_AddLineFromFilter(filter, cat.ColumnLength, this.textBoxSearch.Text);
			}
			this.propertyListViewConfig.EndRefresh();
		}
    }
}
