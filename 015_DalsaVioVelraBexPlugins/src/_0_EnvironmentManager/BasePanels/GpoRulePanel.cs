/*
 * Provides a reusable WinForms panel that lists the rules of one rule collection tied to a GPO and
 * lets the user add, remove, reorder, enable or disable, import, export, copy and paste them.
 * Toolbar buttons, context menus and keyboard shortcuts all lead into a small set of operations
 * (AddRule, RemoveRules, MoveUp, MoveDown, FillUp, FillDown, PasteRules, the save handlers and
 * DoImportThreaded) that edit CurrentRuleCollection and then call DisplayRules to rebuild the
 * list. DisplayRules clears the list view and calls the overridable DisplayRule hook once per
 * rule, then restores the previous selection and scroll position. TempRules is shared scratch
 * state: it serves as the copy buffer, the export staging list and the import target. Derived
 * panels supply RType, Group, DisplayRule and, if needed, CheckAndPrepareRule, which decide what
 * rules are created and how they appear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.RuleUtilities;
using DalsaVio.VelraBex.Types.SecurityPolicy;
using DalsaVio.ComponentModel;
using DalsaVio._Resources;
using DalsaVio.Extensions.Enumerable;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RulePanels;
using DalsaVio.Utils.FileDialog;
using GroupBox = DalsaVio._Controls.GroupBox;
using Rule = DalsaVio.VelraBex.Types.RuleUtilities.Rule;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.BasePanels
{
    /// <summary>
    /// A base panel for rule panels that will display a list of rules with extra buttons
    /// such as "add", "remove", "save", "up"... Warning : This panel must be used concerning a gpo
    /// </summary>
    public class GpoRulePanel : AdvancedGpoPanel
    {
        #region Inner Classes

        /// <summary>
        /// A run of consecutive list lines that share one selection state. ExtractSelectionSpans
        /// builds these, and both the Up/Down button logic and MoveUp/MoveDown read them.
        /// </summary>
        private class SelectionSpan<T>
        {
            /// <summary>
            /// True when every element of the run is selected, false when none is.
            /// </summary>
            public bool IsSelected { get; set; }
            /// <summary>
            /// The lines of the run, kept in the order they had in the sequence passed to
            /// ExtractSelectionSpans.
            /// </summary>
            public List<T> Elements { get; set; }
        }
        #endregion

        #region Private fields

        /// <summary>
        /// Indicate when a global node is selected.
        /// Global node selected = Add buttons unabled.
        /// </summary>
        protected bool globalNodeSelected;

        /// <summary>
        /// Reset to false before a file import starts; nothing else in this class reads it.
        /// </summary>
        internal bool _importGroup;

        /// <summary>
        /// Backing field for CurrentRuleCollection. FillUp, FillDown, MoveUp, MoveDown,
        /// CreateConcreteRuleInstance and the import path read the field directly, so an override
        /// of the property does not affect them.
        /// </summary>
        protected RuleCollection _CurrentRuleCollection;

        /// <summary>
        /// Owns ContextMenuEnable, which is the only component created with this container.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// find
        /// </summary>
        protected ContextMenu searchMenu;

        /// <summary>
        /// find in All fields
        /// </summary>
        protected MenuItem menuItemSearchAll;

        /// <summary>
        /// find in ...
        /// </summary>
        protected MenuItem menuItem1;

        /// <summary>
        /// find with regular expression
        /// </summary>
        protected MenuItem menuItemSearchRegExp;

        /// <summary>
        /// panel containing the other subpanel
        /// </summary>
        protected Panel fillPanel;

        /// <summary>
        /// panel containing the tool bar + search box
        /// </summary>
        protected Panel topPanel;

        /// <summary>
        /// property list view that display the parameters and options of the current rule
        /// </summary>
        protected PropertyListView gpoPropertyListView;

        // ---- ToolBar buttons

        protected ToolBarEx toolBarEx1;

        /// <summary>
        /// Adds one rule; its drop-down menu also offers importing rules from files.
        /// </summary>
        protected ToolBarExButton toolBarExButtonAdd;

        /// <summary>
        /// Removes the selected rules; its drop-down menu also offers removing all rules.
        /// </summary>
        protected ToolBarExButton toolBarExButtonRemove;

        /// <summary>
        /// Exports the selection, or every rule when nothing is selected, to a file.
        /// </summary>
        protected ToolBarExButton toolBarExButtonSave;

        /// <summary>
        /// Moves each selected block up by one rank.
        /// </summary>
        protected ToolBarExButton toolBarExButtonUp;

        /// <summary>
        /// Moves each selected block down by one rank.
        /// </summary>
        protected ToolBarExButton toolBarExButtonDown;

        /// <summary>
        /// Drop-down menu of the Add button.
        /// </summary>
        protected ContextMenu contextMenuAdd;

        /// <summary>
        /// Drop-down menu of the Remove button.
        /// </summary>
        protected ContextMenu contextMenuRemove;

        /// <summary>
        /// Drop-down menu of the Save button.
        /// </summary>
        protected ContextMenu contextMenuSave;

        // ---- context menu buttons
        protected MenuItem menuItemAddRule;

        /// <summary>
        /// Opens a multi-select file dialog and imports the chosen files through DoImportThreaded.
        /// </summary>
        protected MenuItem menuItemAddRuleFromFile;

        /// <summary>
        /// Removes every line of the list after asking for confirmation.
        /// </summary>
        protected MenuItem menuItemRemoveAll;

        /// <summary>
        /// Enabled only while at least one line is selected; see UpdateToolBarButtons.
        /// </summary>
        protected MenuItem menuItemSaveSelected;

        /// <summary>
        /// Exports every line of the list, selected or not.
        /// </summary>
        protected MenuItem menuItemSaveAll;

        /// <summary>
        /// Separator between Add and the clipboard items of the list context menu.
        /// </summary>
        private MenuItem menuItemSep1;

        /// <summary>
        /// Separator between the clipboard items and Delete.
        /// </summary>
        private MenuItem menuItemSep2;

        /// <summary>
        /// Context-menu Add; shares its handler with the Add toolbar button.
        /// </summary>
        private MenuItem menuItemAdd;

        /// <summary>
        /// Context-menu Delete; shares its handler with the Remove toolbar button.
        /// </summary>
        private MenuItem menuItemDelete;

        /// <summary>
        /// Moves the selected rules to the top of the collection.
        /// </summary>
        protected ToolBarExButton toolBarExButtonFillUp;

        /// <summary>
        /// Moves the selected rules to the bottom of the collection.
        /// </summary>
        protected ToolBarExButton toolBarExButtonFillDown;

        /// <summary>
        /// panel containing the search box
        /// </summary>
        [Browsable(false)]
        protected Panel _searchPanel;

        /// <summary>
        /// search box
        /// </summary>
        private TextBoxSearch _searchBox;

        /// <summary>
        /// Removes only the selected lines; enabled only while something is selected.
        /// </summary>
        protected MenuItem menuItemRemoveSelected;

        /// <summary>
        /// contex menu allowing the user to display the option
        /// for cut / copy / paste
        /// </summary>
        private ContextMenu contextMenuCopyPaste;

        /// <summary>
        /// cut
        /// </summary>
        private MenuItem menuItemCut;

        /// <summary>
        /// copy
        /// </summary>
        private MenuItem menuItemCopy;

        /// <summary>
        /// paste
        /// </summary>
        private MenuItem menuItemPaste;

        // Enable all / all disable / selected enable / selected disable.
        protected ToolBarExButton ToolBarExButtonEnable;

        /// <summary>
        /// Drop-down of the state button, with a "selected" submenu and an "all" submenu.
        /// </summary>
        private ContextMenuStrip ContextMenuEnable;

        /// <summary>
        /// Parent of the three per-selection state items; enabled only while lines are selected.
        /// </summary>
        private ToolStripMenuItem ChangeSelectedStatesToolStripMenuItem;
        /// <summary>
        /// Sets every selected line's item to Enabled.
        /// </summary>
        private ToolStripMenuItem SelectedEnabledToolStripMenuItem;
        /// <summary>
        /// Sets every selected line's item to Disabled.
        /// </summary>
        private ToolStripMenuItem SelectedDisabledToolStripMenuItem;

        /// <summary>
        /// Hidden by default; shown only through ToolBarExButtonChangeStateToWarningVisible.
        /// </summary>
        protected ToolStripMenuItem SelectedWarningToolStripMenuItem;

        /// <summary>
        /// Parent of the three items that change the state of every line.
        /// </summary>
        private ToolStripMenuItem ChangeAllStatesToolStripMenuItem;
        /// <summary>
        /// Sets every line's item to Enabled.
        /// </summary>
        private ToolStripMenuItem AllEnabledToolStripMenuItem;
        /// <summary>
        /// Sets every line's item to Disabled.
        /// </summary>
        private ToolStripMenuItem AllDisabledToolStripMenuItem;

        /// <summary>
        /// Hidden by default, like SelectedWarningToolStripMenuItem, and toggled with it.
        /// </summary>
        protected ToolStripMenuItem AllWarningToolStripMenuItem;
        /// <summary>
        /// Container hosting gbRules, which holds the property list view.
        /// </summary>
        protected GroupBoxContainer gbcRulePanel;
        /// <summary>
        /// Group box holding the property list view.
        /// </summary>
        protected GroupBox gbRules;
        /// <summary>
        /// Outermost container; its single group box is rulePanelHeader.
        /// </summary>
        protected GroupBoxContainer mainGroupBoxContainer;
        /// <summary>
        /// Header group box whose Label is exposed as PanelLabel; it hosts the toolbar and the
        /// list.
        /// </summary>
        private GroupBox rulePanelHeader;
        /// <summary>
        /// Backing field for ToolBarExButtonChangeStateToWarningVisible, also read in
        /// UpdateToolBarButtons.
        /// </summary>
        private bool _toolBarExButtonChangeStateToWarningVisible;

        /// <summary>
        /// Rule type that CreateConcreteRuleInstance instantiates. The base returns null, so
        /// derived panels must override it for Add to create anything; Activator.CreateInstance
        /// throws ArgumentNullException on null.
        /// </summary>
        public virtual Type RType => null;

        /// <summary>
        /// Target state passed from the state menu items through ChangeSelectedItemsState to
        /// ChangeItemState.
        /// </summary>
        protected enum ItemState
        {
            /// <summary>
            /// Maps to EEnableState.Enabled in ChangeItemState.
            /// </summary>
            Enabled,
            /// <summary>
            /// Maps to EEnableState.Disabled in ChangeItemState.
            /// </summary>
            Disabled,
            /// <summary>
            /// The base ChangeItemState has no case for this value, so only an override can act on
            /// it.
            /// </summary>
            Warning
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Builds the control tree and wires the events. Several menu items share handlers with
        /// toolbar buttons: context-menu Add and menuItemAddRule use the Add button handler, and
        /// context-menu Delete and menuItemRemoveSelected use the Remove button handler. The state
        /// menu texts are set to message keys here, which DalsavioLoadComponent later translates.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            searchMenu = new ContextMenu();
            menuItemSearchAll = new MenuItem();
            menuItem1 = new MenuItem();
            menuItemSearchRegExp = new MenuItem();
            fillPanel = new Panel();
            gbcRulePanel = new GroupBoxContainer();
            gbRules = new GroupBox();
            gpoPropertyListView = new PropertyListView();
            contextMenuCopyPaste = new ContextMenu();
            menuItemAdd = new MenuItem();
            menuItemSep1 = new MenuItem();
            menuItemCut = new MenuItem();
            menuItemCopy = new MenuItem();
            menuItemPaste = new MenuItem();
            menuItemSep2 = new MenuItem();
            menuItemDelete = new MenuItem();
            topPanel = new Panel();
            _searchPanel = new Panel();
            _searchBox = new TextBoxSearch();
            toolBarEx1 = new ToolBarEx();
            toolBarExButtonAdd = new ToolBarExButton();
            contextMenuAdd = new ContextMenu();
            menuItemAddRule = new MenuItem();
            menuItemAddRuleFromFile = new MenuItem();
            toolBarExButtonRemove = new ToolBarExButton();
            contextMenuRemove = new ContextMenu();
            menuItemRemoveSelected = new MenuItem();
            menuItemRemoveAll = new MenuItem();
            ToolBarExButtonEnable = new ToolBarExButton();
            ContextMenuEnable = new ContextMenuStrip(components);
            ChangeSelectedStatesToolStripMenuItem = new ToolStripMenuItem();
            SelectedEnabledToolStripMenuItem = new ToolStripMenuItem();
            SelectedDisabledToolStripMenuItem = new ToolStripMenuItem();
            SelectedWarningToolStripMenuItem = new ToolStripMenuItem();
            ChangeAllStatesToolStripMenuItem = new ToolStripMenuItem();
            AllEnabledToolStripMenuItem = new ToolStripMenuItem();
            AllDisabledToolStripMenuItem = new ToolStripMenuItem();
            AllWarningToolStripMenuItem = new ToolStripMenuItem();
            toolBarExButtonFillUp = new ToolBarExButton();
            toolBarExButtonUp = new ToolBarExButton();
            toolBarExButtonDown = new ToolBarExButton();
            toolBarExButtonFillDown = new ToolBarExButton();
            toolBarExButtonSave = new ToolBarExButton();
            contextMenuSave = new ContextMenu();
            menuItemSaveSelected = new MenuItem();
            menuItemSaveAll = new MenuItem();
            mainGroupBoxContainer = new GroupBoxContainer();
            rulePanelHeader = new GroupBox();
            fillPanel.SuspendLayout();
            gbcRulePanel.SuspendLayout();
            gbRules.SuspendLayout();
            ((ISupportInitialize)gpoPropertyListView).BeginInit();
            topPanel.SuspendLayout();
            _searchPanel.SuspendLayout();
            ContextMenuEnable.SuspendLayout();
            mainGroupBoxContainer.SuspendLayout();
            rulePanelHeader.SuspendLayout();
            SuspendLayout();
            //
            // searchMenu
            //
            searchMenu.MenuItems.AddRange(new MenuItem[] { menuItemSearchAll, menuItem1, menuItemSearchRegExp });
            //
            // menuItemSearchAll
            //
            menuItemSearchAll.Checked = true;
            menuItemSearchAll.Index = 0;
            menuItemSearchAll.RadioCheck = true;
            menuItemSearchAll.Text = "All";
            //
            // menuItem1
            //
            menuItem1.Index = 1;
            menuItem1.Text = "-";
            //
            // menuItemSearchRegExp
            //
            menuItemSearchRegExp.Index = 2;
            menuItemSearchRegExp.Text = "Use regular expression";
            //
            // fillPanel
            //
            fillPanel.Controls.Add(gbcRulePanel);
            fillPanel.Dock = DockStyle.Fill;
            fillPanel.Location = new Point(0, 53);
            fillPanel.Name = "fillPanel";
            fillPanel.Size = new Size(836, 365);
            fillPanel.TabIndex = 0;
            //
            // gbcRulePanel
            //
            gbcRulePanel.Controls.Add(gbRules);
            gbcRulePanel.Dock = DockStyle.Fill;
            gbcRulePanel.GroupBoxes.AddRange(new GroupBox[] { gbRules });
            gbcRulePanel.Location = new Point(0, 0);
            gbcRulePanel.Name = "gbcRulePanel";
            gbcRulePanel.Size = new Size(836, 365);
            gbcRulePanel.TabIndex = 1;
            //
            // gbRules
            //
            gbRules.BackColor = Color.Transparent;
            gbRules.Controls.Add(gpoPropertyListView);
            gbRules.Location = new Point(0, 0);
            gbRules.Name = "gbRules";
            gbRules.Size = new Size(836, 365);
            gbRules.TabIndex = 1;
            //
            // gpoPropertyListView
            //
            gpoPropertyListView.CanBrowseItem = null;
            gpoPropertyListView.ClickableHeader = true;
            gpoPropertyListView.ContextMenu = contextMenuCopyPaste;
            gpoPropertyListView.ContextMenuLine = contextMenuCopyPaste;
            gpoPropertyListView.Dock = DockStyle.Fill;
            gpoPropertyListView.Location = new Point(0, 0);
            gpoPropertyListView.Module = 0L;
            gpoPropertyListView.Name = "gpoPropertyListView";
            gpoPropertyListView.Object = null;
            gpoPropertyListView.Padding = new Padding(1, 24, 1, 1);
            gpoPropertyListView.Size = new Size(836, 365);
            gpoPropertyListView.TabIndex = 0;
            gpoPropertyListView.TextBoxLimit = 1024;
            gpoPropertyListView.Refreshed += new EventHandler(propertyListView1_Refreshed);
            gpoPropertyListView.SelectedIndexChanged += new EventHandler(propertyListView1_SelectedIndexChanged);
            gpoPropertyListView.KeyDown += new KeyEventHandler(propertyListView1_KeyDown);
            //
            // contextMenuCopyPaste
            //
            contextMenuCopyPaste.MenuItems.AddRange(new MenuItem[] { menuItemAdd, menuItemSep1, menuItemCut, menuItemCopy, menuItemPaste, menuItemSep2, menuItemDelete });
            contextMenuCopyPaste.Popup += new EventHandler(contextMenuCopyPaste_Popup);
            //
            // menuItemAdd
            //
            menuItemAdd.Index = 0;
            menuItemAdd.Text = "&Add";
            menuItemAdd.Click += new EventHandler(toolBarExButtonAdd_Click);
            //
            // menuItemSep1
            //
            menuItemSep1.Index = 1;
            menuItemSep1.Text = "-";
            //
            // menuItemCut
            //
            menuItemCut.Index = 2;
            menuItemCut.Text = "&Cut";
            menuItemCut.Click += new EventHandler(menuItemCut_Click);
            //
            // menuItemCopy
            //
            menuItemCopy.Index = 3;
            menuItemCopy.Text = "C&opy";
            menuItemCopy.Click += new EventHandler(menuItemCopy_Click);
            //
            // menuItemPaste
            //
            menuItemPaste.Index = 4;
            menuItemPaste.Text = "&Paste";
            menuItemPaste.Click += new EventHandler(menuItemPaste_Click);
            //
            // menuItemSep2
            //
            menuItemSep2.Index = 5;
            menuItemSep2.Text = "-";
            //
            // menuItemDelete
            //
            menuItemDelete.Index = 6;
            menuItemDelete.Text = "&Delete";
            menuItemDelete.Click += new EventHandler(toolBarExButtonRemove_Click);
            //
            // topPanel
            //
            topPanel.BackColor = Color.Transparent;
            topPanel.Controls.Add(_searchPanel);
            topPanel.Controls.Add(toolBarEx1);
            topPanel.Dock = DockStyle.Top;
            topPanel.Location = new Point(0, 28);
            topPanel.Name = "topPanel";
            topPanel.Size = new Size(836, 25);
            topPanel.TabIndex = 2;
            //
            // _searchPanel
            //
            _searchPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            _searchPanel.BackColor = Color.Transparent;
            _searchPanel.Controls.Add(_searchBox);
            _searchPanel.Location = new Point(628, 2);
            _searchPanel.Name = "_searchPanel";
            _searchPanel.Size = new Size(206, 22);
            _searchPanel.TabIndex = 3;
            //
            // _searchBox
            //
            _searchBox.Dock = DockStyle.Fill;
            _searchBox.Location = new Point(0, 0);
            _searchBox.MenuSearch = searchMenu;
            _searchBox.Name = "_searchBox";
            _searchBox.Padding = new Padding(1, 0, 1, 0);
            _searchBox.Size = new Size(206, 22);
            _searchBox.TabIndex = 3;
            _searchBox.TextChanged += new EventHandler(_searchBox_TextChanged);
            //
            // toolBarEx1
            //
            toolBarEx1.Buttons.AddRange(new ToolBarExButton[] { toolBarExButtonAdd, toolBarExButtonRemove, ToolBarExButtonEnable, toolBarExButtonFillUp, toolBarExButtonUp, toolBarExButtonDown, toolBarExButtonFillDown, toolBarExButtonSave });
            toolBarEx1.Dock = DockStyle.Fill;
            toolBarEx1.Location = new Point(0, 0);
            toolBarEx1.Name = "toolBarEx1";
            toolBarEx1.OmitBottomBorder = true;
            toolBarEx1.Size = new Size(836, 25);
            toolBarEx1.TabIndex = 1;
            //
            // toolBarExButtonAdd
            //
            toolBarExButtonAdd.Bounds = new Rectangle(0, 1, 27, 24);
            toolBarExButtonAdd.ContextMenu = contextMenuAdd;
            toolBarExButtonAdd.ImageName = "generic_action_add";
            toolBarExButtonAdd.Parent = toolBarEx1;
            toolBarExButtonAdd.Click += new EventHandler(toolBarExButtonAdd_Click);
            //
            // contextMenuAdd
            //
            contextMenuAdd.MenuItems.AddRange(new MenuItem[] { menuItemAddRule, menuItemAddRuleFromFile });
            //
            // menuItemAddRule
            //
            menuItemAddRule.Index = 0;
            menuItemAddRule.Text = "&Add Rule";
            menuItemAddRule.Click += new EventHandler(toolBarExButtonAdd_Click);
            //
            // menuItemAddRuleFromFile
            //
            menuItemAddRuleFromFile.Index = 1;
            menuItemAddRuleFromFile.Text = "Add &Rule From File ...";
            menuItemAddRuleFromFile.Click += new EventHandler(toolBarExButtonAddRuleFromFile_Click);
            //
            // toolBarExButtonRemove
            //
            toolBarExButtonRemove.Bounds = new Rectangle(41, 1, 27, 24);
            toolBarExButtonRemove.ContextMenu = contextMenuRemove;
            toolBarExButtonRemove.ImageName = "generic_action_delete";
            toolBarExButtonRemove.Parent = toolBarEx1;
            toolBarExButtonRemove.Click += new EventHandler(toolBarExButtonRemove_Click);
            //
            // contextMenuRemove
            //
            contextMenuRemove.MenuItems.AddRange(new MenuItem[] { menuItemRemoveSelected, menuItemRemoveAll });
            //
            // menuItemRemoveSelected
            //
            menuItemRemoveSelected.Index = 0;
            menuItemRemoveSelected.Text = "Remove &Selected";
            menuItemRemoveSelected.Click += new EventHandler(toolBarExButtonRemove_Click);
            //
            // menuItemRemoveAll
            //
            menuItemRemoveAll.Index = 1;
            menuItemRemoveAll.Text = "Remove &All";
            menuItemRemoveAll.Click += new EventHandler(toolBarExButtonRemoveAll_Click);
            //
            // ToolBarExButtonEnable
            //
            ToolBarExButtonEnable.Bounds = new Rectangle(56, 0, 17, 19);
            ToolBarExButtonEnable.ContextMenuStrip = ContextMenuEnable;
            ToolBarExButtonEnable.ImageName = "generic_notification_enabled";
            ToolBarExButtonEnable.Parent = toolBarEx1;
            ToolBarExButtonEnable.Visible = false;
            //
            // ContextMenuEnable
            //
            ContextMenuEnable.Items.AddRange(new ToolStripItem[] { ChangeSelectedStatesToolStripMenuItem, ChangeAllStatesToolStripMenuItem });
            ContextMenuEnable.Name = "ContextMenuEnable";
            ContextMenuEnable.Size = new Size(229, 48);
            //
            // ChangeSelectedStatesToolStripMenuItem
            //
            ChangeSelectedStatesToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { SelectedEnabledToolStripMenuItem, SelectedDisabledToolStripMenuItem, SelectedWarningToolStripMenuItem });
            ChangeSelectedStatesToolStripMenuItem.Name = "ChangeSelectedStatesToolStripMenuItem";
            ChangeSelectedStatesToolStripMenuItem.Size = new Size(228, 22);
            ChangeSelectedStatesToolStripMenuItem.Text = "__g_change_selected_states__";
            //
            // SelectedEnabledToolStripMenuItem
            //
            SelectedEnabledToolStripMenuItem.Image = (Image)Shared.generic_notification_enabled;
            SelectedEnabledToolStripMenuItem.Name = "SelectedEnabledToolStripMenuItem";
            SelectedEnabledToolStripMenuItem.Size = new Size(150, 22);
            SelectedEnabledToolStripMenuItem.Text = "__g_enabled__";
            SelectedEnabledToolStripMenuItem.Click += new EventHandler(SelectedEnabledToolStripMenuItem_Click);
            //
            // SelectedDisabledToolStripMenuItem
            //
            SelectedDisabledToolStripMenuItem.Image = (Image)Shared.generic_notification_disabled;
            SelectedDisabledToolStripMenuItem.Name = "SelectedDisabledToolStripMenuItem";
            SelectedDisabledToolStripMenuItem.Size = new Size(150, 22);
            SelectedDisabledToolStripMenuItem.Text = "__g_disabled__";
            SelectedDisabledToolStripMenuItem.Click += new EventHandler(SelectedDisabledToolStripMenuItem_Click);
            //
            // SelectedWarningToolStripMenuItem
            //
            SelectedWarningToolStripMenuItem.Image = (Image)Shared.policy_control_test;
            SelectedWarningToolStripMenuItem.Name = "SelectedWarningToolStripMenuItem";
            SelectedWarningToolStripMenuItem.Size = new Size(150, 22);
            SelectedWarningToolStripMenuItem.Text = "__g_warning__";
            SelectedWarningToolStripMenuItem.Visible = false;
            SelectedWarningToolStripMenuItem.Click += new EventHandler(SelectedWarningToolStripMenuItem_Click);
            //
            // ChangeAllStatesToolStripMenuItem
            //
            ChangeAllStatesToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { AllEnabledToolStripMenuItem, AllDisabledToolStripMenuItem, AllWarningToolStripMenuItem });
            ChangeAllStatesToolStripMenuItem.Name = "ChangeAllStatesToolStripMenuItem";
            ChangeAllStatesToolStripMenuItem.Size = new Size(228, 22);
            ChangeAllStatesToolStripMenuItem.Text = "__g_change_all_states__";
            //
            // AllEnabledToolStripMenuItem
            //
            AllEnabledToolStripMenuItem.Image = (Image)Shared.generic_notification_enabled;
            AllEnabledToolStripMenuItem.Name = "AllEnabledToolStripMenuItem";
            AllEnabledToolStripMenuItem.Size = new Size(150, 22);
            AllEnabledToolStripMenuItem.Text = "__g_enabled__";
            AllEnabledToolStripMenuItem.Click += new EventHandler(AllEnabledToolStripMenuItem_Click);
            //
            // AllDisabledToolStripMenuItem
            //
            AllDisabledToolStripMenuItem.Image = (Image)Shared.generic_notification_disabled;
            AllDisabledToolStripMenuItem.Name = "AllDisabledToolStripMenuItem";
            AllDisabledToolStripMenuItem.Size = new Size(150, 22);
            AllDisabledToolStripMenuItem.Text = "__g_disabled__";
            AllDisabledToolStripMenuItem.Click += new EventHandler(AllDisabledToolStripMenuItem_Click);
            //
            // AllWarningToolStripMenuItem
            //
            AllWarningToolStripMenuItem.Image = (Image)Shared.policy_control_test;
            AllWarningToolStripMenuItem.Name = "AllWarningToolStripMenuItem";
            AllWarningToolStripMenuItem.Size = new Size(150, 22);
            AllWarningToolStripMenuItem.Text = "__g_warning__";
            AllWarningToolStripMenuItem.Visible = false;
            AllWarningToolStripMenuItem.Click += new EventHandler(AllWarningToolStripMenuItem_Click);
            //
            // toolBarExButtonFillUp
            //
            toolBarExButtonFillUp.Bounds = new Rectangle(82, 1, 27, 24);
            toolBarExButtonFillUp.ImageName = "generic_navigation_arrow_beginning";
            toolBarExButtonFillUp.Parent = toolBarEx1;
            toolBarExButtonFillUp.Click += new EventHandler(toolBarExButtonFillUp_Click);
            //
            // toolBarExButtonUp
            //
            toolBarExButtonUp.Bounds = new Rectangle(111, 1, 27, 24);
            toolBarExButtonUp.ImageName = "generic_navigation_arrow_up";
            toolBarExButtonUp.Parent = toolBarEx1;
            toolBarExButtonUp.Click += new EventHandler(toolBarExButtonUp_Click);
            //
            // toolBarExButtonDown
            //
            toolBarExButtonDown.Bounds = new Rectangle(140, 1, 27, 24);
            toolBarExButtonDown.ImageName = "generic_navigation_arrow_down";
            toolBarExButtonDown.Parent = toolBarEx1;
            toolBarExButtonDown.Click += new EventHandler(toolBarExButtonDown_Click);
            //
            // toolBarExButtonFillDown
            //
            toolBarExButtonFillDown.Bounds = new Rectangle(169, 1, 27, 24);
            toolBarExButtonFillDown.ImageName = "generic_navigation_arrow_end";
            toolBarExButtonFillDown.Parent = toolBarEx1;
            toolBarExButtonFillDown.Click += new EventHandler(toolBarExButtonFillDown_Click);
            //
            // toolBarExButtonSave
            //
            toolBarExButtonSave.Bounds = new Rectangle(198, 1, 27, 24);
            toolBarExButtonSave.ContextMenu = contextMenuSave;
            toolBarExButtonSave.ImageName = "generic_action_export";
            toolBarExButtonSave.Parent = toolBarEx1;
            toolBarExButtonSave.Click += new EventHandler(toolBarExButtonSave_Click);
            //
            // contextMenuSave
            //
            contextMenuSave.MenuItems.AddRange(new MenuItem[] { menuItemSaveSelected, menuItemSaveAll });
            //
            // menuItemSaveSelected
            //
            menuItemSaveSelected.Index = 0;
            menuItemSaveSelected.Text = "Save &Selected ...";
            menuItemSaveSelected.Click += new EventHandler(toolBarExButtonSaveSelected_Click);
            //
            // menuItemSaveAll
            //
            menuItemSaveAll.Index = 1;
            menuItemSaveAll.Text = "Save &All ...";
            menuItemSaveAll.Click += new EventHandler(toolBarExButtonSaveAll_Click);
            //
            // mainGroupBoxContainer
            //
            mainGroupBoxContainer.Controls.Add(rulePanelHeader);
            mainGroupBoxContainer.Dock = DockStyle.Fill;
            mainGroupBoxContainer.GroupBoxes.AddRange(new GroupBox[] { rulePanelHeader });
            mainGroupBoxContainer.Location = new Point(0, 0);
            mainGroupBoxContainer.Name = "mainGroupBoxContainer";
            mainGroupBoxContainer.Size = new Size(836, 418);
            mainGroupBoxContainer.TabIndex = 3;
            //
            // rulePanelHeader
            //
            rulePanelHeader.BackColor = Color.Transparent;
            rulePanelHeader.Controls.Add(fillPanel);
            rulePanelHeader.Controls.Add(topPanel);
            rulePanelHeader.Label = "## General parameters";
            rulePanelHeader.Location = new Point(0, 0);
            rulePanelHeader.Name = "rulePanelHeader";
            rulePanelHeader.Padding = new Padding(0, 28, 0, 0);
            rulePanelHeader.Size = new Size(836, 418);
            rulePanelHeader.TabIndex = 1;
            //
            // GpoRulePanel
            //
            Controls.Add(mainGroupBoxContainer);
            Name = "GpoRulePanel";
            Padding = new Padding(0);
            Size = new Size(836, 418);
            Load += new EventHandler(RulePanel_Load);
            fillPanel.ResumeLayout(false);
            gbcRulePanel.ResumeLayout(false);
            gbRules.ResumeLayout(false);
            ((ISupportInitialize)gpoPropertyListView).EndInit();
            topPanel.ResumeLayout(false);
            _searchPanel.ResumeLayout(false);
            ContextMenuEnable.ResumeLayout(false);
            mainGroupBoxContainer.ResumeLayout(false);
            rulePanelHeader.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// TempRules starts as null here. Copy, save, import and the paste-menu check read it
        /// without a null test, so a derived panel or caller must assign it before those paths run.
        /// Only CtrlV_Paste tests it for null.
        /// </summary>
        public GpoRulePanel()
        {
            // Set before InitializeComponent, so TempRules is null until assigned from outside.
            TempRules = null;
            // Must run before DalsavioLoadComponent, which reads the designer-set menu texts as
            // translation keys.
            InitializeComponent();
            // Replaces the designer English texts and tooltips with localized strings.
            DalsavioLoadComponent();
        }

        /// <summary>
        /// Localizes every menu text and tooltip through Messages.GetString and sets the default
        /// sort column.
        /// </summary>
        private void DalsavioLoadComponent()
        {
            //0
            menuItemAddRule.Text = Messages.GetString("__g_m_addrule__");
            // The Add toolbar tooltip below reuses this same key.
            menuItemAddRuleFromFile.Text = Messages.GetString("__g_m_addrulefrom__");
            menuItemRemoveSelected.Text = Messages.GetString("__g_m_removesselected__");
            menuItemRemoveAll.Text = Messages.GetString("__g_m_removeall__");
            menuItemSaveSelected.Text = Messages.GetString("__g_m_saveselected__");
            menuItemSaveAll.Text = Messages.GetString("__g_m_saveall__");
            //1
            menuItemAdd.Text = Messages.GetString("__g_m_add__");
            menuItemCut.Text = Messages.GetString("__g_m_cut__");
            menuItemCopy.Text = Messages.GetString("__g_m_copy__");
            menuItemPaste.Text = Messages.GetString("__g_m_paste__");
            menuItemDelete.Text = Messages.GetString("__g_m_delete__");
            //2
            toolBarExButtonAdd.ToolTipText = Messages.GetString("__g_m_addrule__");
            toolBarExButtonRemove.ToolTipText = Messages.GetString("__g_tbutton_remove__");
            toolBarExButtonSave.ToolTipText = Messages.GetString("__g_tbutton_export__");
            toolBarExButtonDown.ToolTipText = Messages.GetString("__g_tbutton_down__");
            toolBarExButtonUp.ToolTipText = Messages.GetString("__g_tbutton_up__");
            toolBarExButtonFillDown.ToolTipText = Messages.GetString("__g_tbutton_fill_down__");
            toolBarExButtonFillUp.ToolTipText = Messages.GetString("__g_tbutton_fill_up__");
            //3
            _searchBox.DefaultMessage = Messages.GetString("__g_label_all__");
            menuItemSearchAll.Text = Messages.GetString("__g_label_all__");
            menuItemSearchRegExp.Text = Messages.GetString("__g_m_useregexp__");

            //4 : Enable all / all disable / selected enable / selected disable.
            ChangeSelectedStatesToolStripMenuItem.Text = Messages.GetString(ChangeSelectedStatesToolStripMenuItem.Text);
            // In this group the current Text, set in InitializeComponent to a key such as
            // "__g_enabled__", is itself the lookup key. Calling this method a second time would
            // look up the already translated text.
            SelectedEnabledToolStripMenuItem.Text = Messages.GetString(SelectedEnabledToolStripMenuItem.Text);
            SelectedDisabledToolStripMenuItem.Text = Messages.GetString(SelectedDisabledToolStripMenuItem.Text);
            SelectedWarningToolStripMenuItem.Text = Messages.GetString(SelectedWarningToolStripMenuItem.Text);
            ChangeAllStatesToolStripMenuItem.Text = Messages.GetString(ChangeAllStatesToolStripMenuItem.Text);
            AllEnabledToolStripMenuItem.Text = Messages.GetString(AllEnabledToolStripMenuItem.Text);
            AllDisabledToolStripMenuItem.Text = Messages.GetString(AllDisabledToolStripMenuItem.Text);
            AllWarningToolStripMenuItem.Text = Messages.GetString(AllWarningToolStripMenuItem.Text);

            //sorting
            gpoPropertyListView.SetSortColumn(0, ListSortDirection.Ascending);
        }

        /// <summary>
        /// Any change of selection can change which buttons apply, so the toolbar state is
        /// recomputed.
        /// </summary>
        private void propertyListView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateToolBarButtons();
        }

        /// <summary>
        /// After the list is refreshed, the line count may have changed, which affects the Save and
        /// state buttons.
        /// </summary>
        void propertyListView1_Refreshed(object sender, EventArgs e)
        {
            UpdateToolBarButtons();
        }

        /// <summary>
        /// Applies alternating line coloration once the panel is loaded.
        /// </summary>
        private void RulePanel_Load(object sender, EventArgs e)
        {
            // Coloration must be set before SetupColors, which applies it.
            gpoPropertyListView.LineColoration = ListViewColoration.TwoLineColoration;
            gpoPropertyListView.SetupColors();
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Not read anywhere in this class.
        /// </summary>
        [Browsable(false)]
        public long Module { get; set; }

        /// <summary>
        /// Group assigned to rules by the base CheckAndPrepareRule. It has no setter here, so the
        /// base value is null unless a derived panel overrides it.
        /// </summary>
        [Browsable(false)]
        public virtual IGroup Group { get; }

        /// <summary>
        /// Passes through to the property list view, which uses it to decide whether an item's
        /// properties can be browsed.
        /// </summary>
        [Browsable(false)]
        public BrowsableAttributeHandler CanBrowseItem
        {
            get => gpoPropertyListView.CanBrowseItem;
            set => gpoPropertyListView.CanBrowseItem = value;
        }

        /// <summary>
        /// Locking cascades to the list view and then refreshes the toolbar, so every button turns
        /// gray at once.
        /// </summary>
        [Browsable(false)]
        public override bool Locked
        {
            get => base.Locked;
            set
            {
                base.Locked = value;
                gpoPropertyListView.Locked = value;
                UpdateToolBarButtons();
            }
        }
        #endregion

        #region Protected Properties
        /// <summary>
        /// Drives whether Paste is enabled in the context menu. It dereferences TempRules, which
        /// must not be null when the menu pops up.
        /// </summary>
        protected virtual bool IsThereSomethingToPaste => TempRules.Count > 0;
        #endregion

        #region Private and Protected methods
        /// <summary>
        /// Splits an ordered sequence of lines into runs of equal selection state. For example,
        /// lines by rank A(selected), B(not), C(selected), D(selected) give three spans: [A]
        /// selected, [B] not, [C,D] selected. An empty input gives an empty list.
        /// </summary>
        private List<SelectionSpan<ListViewLineEx>> ExtractSelectionSpans(IEnumerable<ListViewLineEx> lines)
        {
            // Spans in input order; the first and last span show whether the selection already
            // touches either end.
            var spans = new List<SelectionSpan<ListViewLineEx>>();
            var remainingLines = lines;
            while (true)
            {
                // Null here means every line has been consumed, which ends the loop.
                var firstRemainingLine = remainingLines.FirstOrDefault();
                if (firstRemainingLine == null)
                {
                    break;
                }
                // TakeWhile collects the current run; SkipWhile, below, drops the same run to move
                // on to the next one.
                spans.Add(new SelectionSpan<ListViewLineEx>()
                {
                    IsSelected = firstRemainingLine.Selected,
                    Elements = remainingLines.TakeWhile(l => l.Selected == firstRemainingLine.Selected).ToList()
                });
                // Materialized with ToList so each pass enumerates a fixed list rather than a
                // growing chain of deferred SkipWhile calls.
                remainingLines = remainingLines.SkipWhile(l => l.Selected == firstRemainingLine.Selected).ToList();
            };
            // Concatenating the Elements of all spans in order gives back the original sequence.
            return spans;
        }

        /// <summary>
        /// Update enabled state of the tool bar buttons
        /// </summary>
        private void UpdateToolBarButtons()
        {
            //gray if nothing selected
            if (Locked)
            {
                // While locked, every editing and export button is disabled whatever the selection
                // is.
                toolBarExButtonAdd.Enabled = false;
                toolBarExButtonRemove.Enabled = false;
                toolBarExButtonUp.Enabled = false;
                toolBarExButtonDown.Enabled = false;
                toolBarExButtonFillUp.Enabled = false;
                toolBarExButtonFillDown.Enabled = false;
                toolBarExButtonSave.Enabled = false;
                ToolBarExButtonEnable.Enabled = false;
            }
            else
            {
                // Adding is blocked while a global node is selected.
                toolBarExButtonAdd.Enabled = !globalNodeSelected;
                // Export and state changes need at least one line; with an empty list both are
                // disabled.
                toolBarExButtonSave.Enabled = gpoPropertyListView.Lines.Count > 0;
                ToolBarExButtonEnable.Enabled = gpoPropertyListView.Lines.Count > 0;

                // Computed once and reused for Remove, Save Selected, the moves and the state
                // submenu.
                bool somethingSelected = gpoPropertyListView.SelectedLines.Count > 0;
                toolBarExButtonRemove.Enabled = somethingSelected;
                menuItemRemoveSelected.Enabled = somethingSelected;

                menuItemSaveSelected.Enabled = somethingSelected;

                // Lines are ordered by rule rank, not by their on-screen sort order, because moves
                // act on ranks. Every line's Tag must be a Rule or the cast throws.
                var selectionSpans = ExtractSelectionSpans(gpoPropertyListView.Lines.OrderBy(l => ((Rule)l.Tag).Rank));
                // Up is possible when some unselected line lies above a selected one. With more
                // than two spans that is always true. With one or two spans it is true only if the
                // first span is unselected. Example: spans [selected, unselected] disable Up but
                // enable Down.
                toolBarExButtonFillUp.Enabled = toolBarExButtonUp.Enabled = somethingSelected && (selectionSpans.Count > 2 || (selectionSpans.Count > 0 && !selectionSpans.First().IsSelected));
                // Same rule mirrored for Down, checking the last span. A single span covering
                // every line disables both directions.
                toolBarExButtonFillDown.Enabled = toolBarExButtonDown.Enabled = somethingSelected && (selectionSpans.Count > 2 || (selectionSpans.Count > 0 && !selectionSpans.Last().IsSelected));

                // The state submenu is only updated while its button is shown.
                if (ToolBarExButtonEnable.Visible)
                {
                    // The "selected" submenu needs a selection; the "all" submenu is left
                    // unchanged here.
                    ChangeSelectedStatesToolStripMenuItem.Enabled = somethingSelected;
                    foreach (ToolStripItem item in ChangeSelectedStatesToolStripMenuItem.DropDownItems)
                    {
                        // Warning items are skipped unless warning states are switched on, so they
                        // stay hidden and disabled by default.
                        if (
                            (item != SelectedWarningToolStripMenuItem && item != AllWarningToolStripMenuItem)
                            || ToolBarExButtonChangeStateToWarningVisible
                        )
                        {
                            item.Visible = somethingSelected;
                            item.Enabled = somethingSelected;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True only when a GPO is given and it is in the CheckedOut state; null gives false. The
        /// search handler applies the same test to Gpo before locking the panel.
        /// </summary>
        [Browsable(false)]
        public static bool IsOutted(SKGpo parentGpo)
        {
            return parentGpo != null && parentGpo.DBState == EDBState.CheckedOut;
        }

        /// <summary>
        /// Derived panels can return false to turn off cut, copy and paste in the context menu and
        /// in PasteRules.
        /// </summary>
        protected virtual bool CopyPasteAllowed => true;

        /// <summary>
        /// Collection currently shown and edited. When null, DisplayRules and AddRule do nothing.
        /// </summary>
        [Browsable(false)]
        public virtual RuleCollection CurrentRuleCollection
        {
            get => _CurrentRuleCollection;
            set => _CurrentRuleCollection = value;
        }

        /// <summary>
        /// Shared scratch collection. It is the Ctrl+C buffer, the staging list for exports and
        /// Alt+C, and the target of imports and Alt+V. Most of these paths clear it first.
        /// </summary>
        public RuleCollection TempRules { get; set; }

        /// <summary>
        /// Shows or hides the Enable/Disable toolbar button, which is hidden after
        /// InitializeComponent.
        /// </summary>
        public bool ToolBarExButtonChangeStateVisible
        {
            get => ToolBarExButtonEnable.Visible;
            set => ToolBarExButtonEnable.Visible = value;
        }

        /// <summary>
        /// Shows and enables both Warning state items together. UpdateToolBarButtons also reads the
        /// flag to decide whether to touch them.
        /// </summary>
        public bool ToolBarExButtonChangeStateToWarningVisible
        {
            get => _toolBarExButtonChangeStateToWarningVisible;
            set
            {
                _toolBarExButtonChangeStateToWarningVisible = value;
                SelectedWarningToolStripMenuItem.Visible = AllWarningToolStripMenuItem.Visible = value;
                SelectedWarningToolStripMenuItem.Enabled = AllWarningToolStripMenuItem.Enabled = value;
            }
        }

        /// <summary>
        /// Hidden from designer serialization so the header label set by a derived panel is not
        /// written into designer code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string PanelLabel
        {
            get => rulePanelHeader.Label;
            set => rulePanelHeader.Label = value;
        }
        /// <summary>
        /// Reused by PasteRules: when it is an IGroupCollection, its default group is the fallback
        /// paste target.
        /// </summary>
        public virtual object Object { get; set; }

        /// <summary>
        /// Rules behind the selected lines. Lines whose Tag is null or not a Rule are skipped. The
        /// setter selects by rule reference, refreshes the list and scrolls to the selection.
        /// </summary>
        public IEnumerable<Rule> SelectedRules
        {
            get
            {
                // The null filter is redundant with OfType but harmless; only Rule tags come out.
                return gpoPropertyListView.SelectedLines.Select(l => l.Tag).Where(t => t != null).OfType<Rule>();
            }
            set
            {
                // A HashSet gives constant-time lookups while SetSelection tests every line's tag.
                var rulesToSelect = new HashSet<Rule>(value);
                gpoPropertyListView.SetSelection(t => rulesToSelect.Contains<object>(t));
                gpoPropertyListView.RefreshList();
                gpoPropertyListView.ScrollSelectionIntoView();
            }
        }

        #endregion

        #region Search box events

        /// <summary>
        /// Rebuilds the list under the current filter each time the search text changes.
        /// </summary>
        private void _searchBox_TextChanged(object sender, EventArgs e)
        {
            //
            // FILTER ACCORDINGLY TO CONTEXT
            // a special case where the translation here is not done by Messages.FormatString() because
            // We need to send the tag of the enumeration
            //
            lock (_searchBox)
            {
                // The regular-expression menu item chooses between regex and plain string
                // matching.
                TextBoxSearchArgs.eSearchOptions searchOptions = menuItemSearchRegExp.Checked ? TextBoxSearchArgs.eSearchOptions.Regexp : TextBoxSearchArgs.eSearchOptions.StringMatch;

                // Takes the Tag of the checked radio item. menuItemSearchAll is the only radio
                // item configured here and no Tag is set on it, so the field stays null unless
                // derived code adds tagged items.
                object searchFieldSelected = null; // field to search for can be null!
                foreach (MenuItem menuSearch in searchMenu.MenuItems)
                {
                    if (menuSearch.RadioCheck && menuSearch.Checked)
                    {
                        searchFieldSelected = menuSearch.Tag;
                        break;
                    }
                }

                // Calls the private overload directly, skipping the null check on
                // CurrentRuleCollection in DisplayRules().
                DisplayRules(new TextBoxSearchArgs(_searchBox.Text, searchOptions, searchFieldSelected));
                // A panel whose GPO exists but is not checked out is forced into the locked state
                // after every search.
                if (Gpo != null && Gpo.DBState != EDBState.CheckedOut)
                    Locked = true;
            }
        }

        #endregion

        #region "Context menu" events : copy paste cut

        /// <summary>
        /// copy/paste...
        /// </summary>
        /// <seealso cref="Form.KeyDown"/>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void propertyListView1_KeyDown(object sender, KeyEventArgs e)
        {
            // Set by Delete and F5; the list is rebuilt after the try block even if an exception
            // was logged.
            bool mustReloadList = false;
            try
            {
                // if alt c
                if ((e.KeyCode == Keys.C && e.Alt))
                {
                    // Alt+C puts the selection as XML text on the system clipboard; Ctrl+C only
                    // fills TempRules.
                    AltC_Copy();
                }

                // if ctrl c
                if (e.KeyCode == Keys.C && e.Control)
                {
                    // Both copy shortcuts run before the lock check, so copying works on a locked
                    // list.
                    CtrlC_Copy();
                }

                // Edition is unauthorized
                if (gpoPropertyListView.Locked)
                {
                    // Every shortcut below edits the collection, so all of them are ignored while
                    // the list is locked.
                    return;
                }

                // Delete 
                if (e.KeyCode == Keys.Delete)
                {
                    // Passes sender as the list, so the key press must come from a
                    // PropertyListView; the confirmation dialog is shown because silent is false.
                    RemoveRules(sender as PropertyListView, false, false);
                    mustReloadList = true;
                }
                // E and D move the selection only while the search box is empty, so moves never
                // act on a filtered view.
                if (e.KeyCode == Keys.E && String.IsNullOrEmpty((_searchBox.Text)))
                {
                    MoveUp();
                }
                if (e.KeyCode == Keys.D && String.IsNullOrEmpty((_searchBox.Text)))
                {
                    MoveDown();
                }

                // Add
                if (e.KeyCode == Keys.F4)
                {
                    // AddRule already calls DisplayRules itself, so no second reload is queued.
                    AddRule();
                    mustReloadList = false;
                }

                // Clear
                if (e.KeyCode == Keys.F5)
                {
                    // F5 only triggers a rebuild of the list.
                    mustReloadList = true;
                }

                if (e.KeyCode == Keys.V && e.Alt)
                {
                    // Alt+V reads rules from clipboard XML; Ctrl+V pastes from TempRules.
                    AltV_Paste();
                }

                // ctrl x, cut
                if (e.KeyCode == Keys.X && e.Control)
                {
                    // Cut copies into TempRules, then removes the selection without asking for
                    // confirmation.
                    CtrlX_Copy();
                }

                // ctrl v
                if (e.KeyCode == Keys.V && e.Control)
                {
                    CtrlV_Paste();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported to the user instead of escaping the key handler.
                Logger.Instance.ShowException(ex);
            }
            if (mustReloadList)
            {
                // Runs after the catch, so the list is redrawn even when the action failed
                // partway.
                DisplayRules();
            }
        }

        /// <summary>
        /// Context-menu Cut; same behavior as Ctrl+X, with exceptions shown to the user.
        /// </summary>
        private void menuItemCut_Click(object sender, EventArgs e)
        {
            try
            {
                CtrlX_Copy();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Context-menu Copy; fills TempRules like Ctrl+C but does not use the system clipboard.
        /// </summary>
        private void menuItemCopy_Click(object sender, EventArgs e)
        {
            try
            {
                CtrlC_Copy();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Context-menu Paste; pastes TempRules like Ctrl+V.
        /// </summary>
        private void menuItemPaste_Click(object sender, EventArgs e)
        {
            try
            {
                CtrlV_Paste();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Recomputes the context-menu items each time the menu opens, because lock, search and
        /// selection state can change between openings.
        /// </summary>
        private void contextMenuCopyPaste_Popup(object sender, EventArgs e)
        {
            // A non-empty search means a filtered view, which blocks Add and Paste.
            bool somethingInSearch = !string.IsNullOrEmpty(_searchBox.Text);
            // Add follows the same lock and global-node rules as the toolbar button, plus the
            // search rule.
            menuItemAdd.Enabled = !Locked && !somethingInSearch && !globalNodeSelected;
            // Paste also needs a non-empty TempRules and must be allowed by CopyPasteAllowed.
            menuItemPaste.Enabled = !Locked && !somethingInSearch && IsThereSomethingToPaste && CopyPasteAllowed;
            // The null-conditional makes a null SelectedLines compare as false rather than throw.
            bool somethingSelected = gpoPropertyListView.SelectedLines?.Count > 0;
            // The non-short-circuit & gives the same result here, since both operands are plain
            // bools.
            menuItemDelete.Enabled = !Locked & somethingSelected;
            menuItemCut.Enabled = !Locked & somethingSelected && CopyPasteAllowed;
            // Copy ignores Locked, matching the keyboard handler, which copies before checking the
            // lock.
            menuItemCopy.Enabled = somethingSelected && CopyPasteAllowed;
        }

        #endregion

        #region Toolbar Buttons Events

        /// <summary>
        /// Shared by the Add button, the Add Rule drop-down item and context-menu Add. On failure
        /// it logs the exception and redraws the list, since the collection may have changed before
        /// the error.
        /// </summary>
        protected void toolBarExButtonAdd_Click(object sender, EventArgs e)
        {
            try
            {
                AddRule();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
                DisplayRules();
            }
        }

        /// <summary>
        /// Imports rules from one or more files chosen by the user. The work runs inside a wait
        /// dialog, and the list is redrawn afterwards even when the dialog was cancelled.
        /// </summary>
        protected void toolBarExButtonAddRuleFromFile_Click(object sender, EventArgs e)
        {
            try
            {
                // Cleared before every file import.
                _importGroup = false;
                using (OpenFileDialog openFileDialog = FileDialogFactory.CreateOpenFileDialog())
                {
                    openFileDialog.Multiselect = true;
                    // The localized filter template is formatted with the "scer" extension.
                    openFileDialog.Filter = string.Format(Messages.GetString("__all_files|(*.*)__"), "scer");
                    // Any result other than Cancel, including closing by other means, goes on to
                    // the import.
                    DialogResult result = openFileDialog.ShowDialog(this);
                    if (result != DialogResult.Cancel)
                    {
                        // DoImportThreaded receives the dialog owner and the chosen file names
                        // through the wait dialog.
                        WaitDialogCallback<string[]> doeImportWithWaitDialog = DoImportThreaded;
                        // The using block disposes the wait dialog once ShowWaitDialog returns.
                        using (WaitDialogV2<string[]> waitDialog = new WaitDialogV2<string[]>("Sending Action", doeImportWithWaitDialog, openFileDialog.FileNames))
                        {
                            waitDialog.ShowWaitDialog(this);
                        }
                    }
                }
                // Redraws the list so imported rules appear; ranks were already compacted inside
                // DoImportThreaded.
                DisplayRules();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Shared by the Remove button, Remove Selected and context-menu Delete. It asks for
        /// confirmation, and the list is always redrawn afterwards.
        /// </summary>
        protected void toolBarExButtonRemove_Click(object sender, EventArgs e)
        {
            try
            {
                // All is false so only selected lines are removed; silent is false so the user is
                // asked first.
                RemoveRules(gpoPropertyListView, false, false);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
            DisplayRules();
        }

        /// <summary>
        /// Removes every line after confirmation, then redraws the list.
        /// </summary>
        protected void toolBarExButtonRemoveAll_Click(object sender, EventArgs e)
        {
            try
            {
                RemoveRules(gpoPropertyListView, true, false);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
            DisplayRules();
        }

        /// <summary>
        /// With no selection, the Save button exports every rule; otherwise it exports only the
        /// selection.
        /// </summary>
        protected virtual void toolBarExButtonSave_Click(object sender, EventArgs e)
        {
            if (gpoPropertyListView.SelectedLines.Count <= 0)
            {
                toolBarExButtonSaveAll_Click(sender, e);
                return;
            }
            toolBarExButtonSaveSelected_Click(sender, e);
        }

        /// <summary>
        /// Exports the selected rules to a user-chosen file and then puts them back under the
        /// current collection.
        /// </summary>
        protected virtual void toolBarExButtonSaveSelected_Click(object sender, EventArgs e)
        {
            try
            {
                // Guard for the case where the menu item is reached with an empty selection.
                if (gpoPropertyListView.SelectedLines.Count <= 0)
                {
                    return;
                }

                using (SaveFileDialog saveFileDialog = FileDialogFactory.CreateSaveFileDialog())
                {
                    // Uses the same "scer" filter as import, so exported files can be imported
                    // again.
                    saveFileDialog.Filter = string.Format(Messages.GetString("__all_files|(*.*)__"), "scer");
                    DialogResult result = saveFileDialog.ShowDialog(this);
                    if (result != DialogResult.Cancel)
                    {
                        // TempRules is reused as the export staging list, so any Ctrl+C buffer it
                        // held is lost here.
                        TempRules.Clear();
                        foreach (ListViewLineEx line in gpoPropertyListView.SelectedLines)
                        {
                            if (line != null)
                            {
                                // Uses Add; the export-all path uses AddNoParent instead.
                                TempRules.Add(line.Tag);
                            }
                        }
                        // Writes only what is staged in TempRules.
                        XmlUtils.SaveConfiguration(TempRules, saveFileDialog.FileName);
                        // After saving, every staged rule gets ParentCollection pointed back at
                        // _CurrentRuleCollection. Every staged item must be a Rule, or the foreach
                        // cast throws.
                        foreach (Rule rule in TempRules)
                        {
                            rule.ParentCollection = _CurrentRuleCollection;
                        }
                        // Emptied so the export does not leave anything for Ctrl+V to paste.
                        TempRules.Clear();
                        // Compacts ranks of the current collection after the parent reassignment
                        // above.
                        _CurrentRuleCollection.EnsureRanksAreValid();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Exports every line of the list, through the CurrentRuleCollection property rather than
        /// the field.
        /// </summary>
        protected virtual void toolBarExButtonSaveAll_Click(object sender, EventArgs e)
        {
            try
            {
                using (SaveFileDialog saveFileDialog = FileDialogFactory.CreateSaveFileDialog())
                {
                    saveFileDialog.Filter = string.Format(Messages.GetString("__all_files|(*.*)__"), "scer");
                    DialogResult result = saveFileDialog.ShowDialog(this);
                    if (result != DialogResult.Cancel)
                    {
                        TempRules.Clear();
                        foreach (ListViewLineEx line in gpoPropertyListView.Lines)
                        {
                            if (line != null)
                            {
                                // AddNoParent stages the rule; as in Save Selected, the rule's
                                // ParentCollection is reset to the current collection after
                                // saving.
                                TempRules.AddNoParent(line.Tag as Rule);
                            }
                        }
                        XmlUtils.SaveConfiguration(TempRules, saveFileDialog.FileName);
                        foreach (Rule rule in TempRules)
                        {
                            rule.ParentCollection = CurrentRuleCollection;
                        }
                        TempRules.Clear();
                        // Re-validates ranks just as after saving a selection.
                        CurrentRuleCollection.EnsureRanksAreValid();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Same action as the E shortcut, but the button is disabled while a search is active.
        /// </summary>
        protected void toolBarExButtonUp_Click(object sender, EventArgs e)
        {
            MoveUp();
        }

        protected void toolBarExButtonDown_Click(object sender, EventArgs e)
        {
            MoveDown();
        }

        /// <summary>
        /// Moves the whole selection to the top of the collection.
        /// </summary>
        private void toolBarExButtonFillUp_Click(object sender, EventArgs e)
        {
            FillUp();
        }

        /// <summary>
        /// Moves the whole selection to the bottom of the collection.
        /// </summary>
        private void toolBarExButtonFillDown_Click(object sender, EventArgs e)
        {
            FillDown();
        }

        // Enable all / all disable / selected enable / selected disable.
        private void SelectedEnabledToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Applies Enabled to the selected lines only.
            ChangeSelectedItemsState(gpoPropertyListView.SelectedLines, ItemState.Enabled);
        }
        private void SelectedDisabledToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Applies Disabled to the selected lines only.
            ChangeSelectedItemsState(gpoPropertyListView.SelectedLines, ItemState.Disabled);
        }
        private void SelectedWarningToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Applies Warning to the selected lines; the base ChangeItemState ignores this value.
            ChangeSelectedItemsState(gpoPropertyListView.SelectedLines, ItemState.Warning);
        }
        private void AllEnabledToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The "all" items pass every line of the list, selected or not.
            ChangeSelectedItemsState(gpoPropertyListView.Lines, ItemState.Enabled);
        }
        private void AllDisabledToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Applies Disabled to every line.
            ChangeSelectedItemsState(gpoPropertyListView.Lines, ItemState.Disabled);
        }
        private void AllWarningToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Applies Warning to every line; only an override of ChangeItemState acts on it.
            ChangeSelectedItemsState(gpoPropertyListView.Lines, ItemState.Warning);
        }
        #endregion

        #region "Remove Rules" et "Move rule"

        /// <summary>
        /// Remove selected/all rules
        /// </summary>
        protected void RemoveRules(PropertyListView pl, bool All, bool silent)
        {
            // When All is true, every line is removed; otherwise only the selected ones. When
            // silent is false, the user must answer Yes first. The caller is responsible for
            // redrawing the list.
            try
            {
                // Chooses the source lines before anything is removed.
                ListViewLineCollectionEx lines = All ? pl.Lines : pl.SelectedLines;

                // An empty source returns before the question is shown.
                if (lines.Count <= 0)
                {
                    return;
                }

                // Cut passes silent=true, so this question is skipped for it.
                if (!silent && MessageBoxes.ShowQuestionYesNo(this, Messages.GetString("Remove selected item(s) ?")) != DialogResult.Yes)
                {
                    return;
                }

                // (RuleCollection).ParentGroup must be the same for all items.
                var referenceCollection = default(RuleCollection);

                // Each rule is removed both from its own parent collection and from
                // CurrentRuleCollection; the second removal covers rules whose parent differs from
                // the shown collection.
                foreach (ListViewLineEx line in lines)
                {
                    try
                    {
                        // A Tag that is not a Rule throws here; the inner catch logs it and the
                        // loop goes on with the next line.
                        var rule = (Rule)line.Tag;
                        // Overwritten on every pass, so only the last line's collection is kept
                        // for the rank fix below. This relies on all lines sharing one parent.
                        referenceCollection = rule.ParentCollection;
                        referenceCollection?.Remove(rule);
                        CurrentRuleCollection?.Remove(rule);
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.ShowException(ex);
                    }
                }

                // Ranks are compacted once, after all removals, on that last collection.
                if (referenceCollection != null)
                {
                    referenceCollection.EnsureRanksAreValid();
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Moves each selected rule to the top of the collection, keeping their relative order.
        /// Rules are processed from highest to lowest rank, so the lowest ends on top. Example:
        /// selected ranks 3 and 5 go to top in the order 5, then 3, giving 3, 5, then the rest.
        /// </summary>
        protected void FillUp()
        {
            var collection = _CurrentRuleCollection;
            SelectedRules.OrderByDescending(r => r.Rank).ToList().ForEach(r =>
            {
                collection.MoveRuleToTop(r);
            });
            DisplayRules();
        }

        /// <summary>
        /// Moves each selected rule to the bottom, keeping their relative order. Rules are
        /// processed from lowest to highest rank, so the highest ends last. Example: selected ranks
        /// 2 and 4 give the rest, then 2, 4.
        /// </summary>
        protected void FillDown()
        {
            var collection = _CurrentRuleCollection;
            SelectedRules.OrderBy(r => r.Rank).ToList().ForEach(r =>
            {
                collection.MoveRuleToBottom(r);
            });
            DisplayRules();
        }


        /// <summary>
        /// Moves every selected block up one rank. Spans come from lines sorted by ascending rank,
        /// and the first span is dropped because a selected block already at the top cannot rise.
        /// Example: ranks 1 to 4 with 2 and 3 selected give spans [1], [2,3], [4], so 2 moves up
        /// and then 3, giving 2, 3, 1, 4.
        /// </summary>
        protected void MoveUp()
        {
            var collection = _CurrentRuleCollection;
            var rules = ExtractSelectionSpans(gpoPropertyListView.Lines.OrderBy(l => ((Rule)l.Tag).Rank))
                .Where((s, i) => s.IsSelected && i != 0)
                .SelectMany(s => s.Elements.Select(l => (Rule)l.Tag))
                .ToList();
            // Rules are moved in ascending rank order, so each block's top rule goes first and the
            // block keeps its internal order.
            rules.ForEach(r =>
            {
                collection.MoveRuleUp(r);
            });
            DisplayRules();
        }
        /// <summary>
        /// Mirror of MoveUp. Spans come from lines sorted by descending rank, so the first span is
        /// the bottom block, and selected rules move down one rank starting with the lowest.
        /// </summary>
        protected void MoveDown()
        {
            var collection = _CurrentRuleCollection;
            var rules = ExtractSelectionSpans(gpoPropertyListView.Lines.OrderByDescending(l => ((Rule)l.Tag).Rank))
                .Where((s, i) => s.IsSelected && i != 0)
                .SelectMany(s => s.Elements.Select(l => (Rule)l.Tag))
                .ToList();
            // In descending order, each block's bottom rule moves first, so the block stays
            // intact.
            rules.ForEach(r =>
            {
                collection.MoveRuleDown(r);
            });
            DisplayRules();
        }

        #endregion

        #region Display rules

        /// <summary>
        /// A non-empty search disables the whole toolbar. An empty search re-enables it and then
        /// applies the lock and global-node rules to Add.
        /// </summary>
        private void UpdateToolBarStatus()
        {
            if (string.IsNullOrEmpty(_searchBox.Text))
            {
                // enable tool bar
                toolBarEx1.Enabled = true;
                // Only Add is recomputed here; the other buttons are left to UpdateToolBarButtons.
                toolBarExButtonAdd.Enabled = !Locked && !globalNodeSelected;
            }
            else
            {
                // disable tool bar
                toolBarEx1.Enabled = false;
            }
        }


        /// <summary>
        /// Redraws the list with the filter rebuilt from the current search text and menu state.
        /// Does nothing while no collection is set.
        /// </summary>
        protected virtual void DisplayRules()
        {
            if (CurrentRuleCollection == null)
            {
                return;
            }

            TextBoxSearchArgs.eSearchOptions searchOptions = menuItemSearchRegExp.Checked ? TextBoxSearchArgs.eSearchOptions.Regexp : TextBoxSearchArgs.eSearchOptions.StringMatch;
            // Same selection rule as the text-changed handler: the Tag of the first checked radio
            // item, or null.
            object searchFieldSelected = searchMenu.MenuItems.Cast<MenuItem>() // field to search for can be null!
                .Where(mi => mi.RadioCheck && mi.Checked).Select(mi => mi.Tag).FirstOrDefault();

            DisplayRules(new TextBoxSearchArgs(_searchBox.Text, searchOptions, searchFieldSelected));
        }

        /// <summary>
        /// Empty hook that PasteRules calls before redrawing; derived panels can reload their
        /// collection here.
        /// </summary>
        protected virtual void ReloadRuleCollection()
        {

        }


        /// <summary>
        /// text has changed in search box or menu checked...
        /// </summary>
        /// <param name="filter"></param>
        private void DisplayRules(TextBoxSearchArgs filter)
        {
            // Rebuilds every line: it remembers selection and scroll, clears the list, calls
            // DisplayRule for each non-null rule, then restores scroll and selection. Errors are
            // logged instead of thrown.
            try
            {
                // update toolbag.
                UpdateToolBarStatus();

                // Selection is remembered by Rule reference, so it survives the rebuild as long as
                // the same rule objects are shown again.
                var selectedRulesGuids = new HashSet<Rule>(
                    gpoPropertyListView.Lines.Where(l => l.Selected)
                    .Select(l => l.Tag)
                    .OfType<Rule>()
                    );

                // Captured before Clear, which would reset the scroll bars.
                int verticalScrollBarPosition = gpoPropertyListView.VerticalScollBar.Value;
                int horizontalScrollBarPosition = gpoPropertyListView.HorizontalScollBar.Value;


                // Both collections are cleared so no stale selected line remains from before the
                // rebuild.
                gpoPropertyListView.Lines.Clear();
                gpoPropertyListView.SelectedLines.Clear();

                gpoPropertyListView.BeginInit();
                // DisplayRule is empty in this class; lines only appear when a derived panel
                // overrides it, and the filter decides which rules it shows.
                CurrentRuleCollection.Rules.Where(r => r != null).ForEach(r => DisplayRule(r, filter));

                // Clamped to Maximum because the filtered list may be shorter than before.
                // Example: an old position of 300 with a new maximum of 120 becomes 120.
                gpoPropertyListView.VerticalScollBar.Value = Math.Min(gpoPropertyListView.VerticalScollBar.Maximum, verticalScrollBarPosition);
                gpoPropertyListView.HorizontalScollBar.Value = Math.Min(gpoPropertyListView.HorizontalScollBar.Maximum, horizontalScrollBarPosition);
                // Reapplies the list's lock state to the new lines.
                gpoPropertyListView.LockUnlock();
                // Reselects the remembered rules; rules filtered out of view simply stay
                // unselected.
                gpoPropertyListView.SetSelection(t => selectedRulesGuids.Contains<object>(t));
                gpoPropertyListView.RefreshList();
                gpoPropertyListView.ScrollSelectionIntoView();
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }
        }
        #endregion

        #region Add Rule
        /// <summary>
        /// Create a rule instance which reflect the current rule collection.
        /// This method is to be overridden
        /// </summary>
        /// <returns></returns>
        protected virtual Rule CreateConcreteRuleInstance()
        {
            // Without a collection or its parent rule group, there is nothing to attach the new
            // rule to, so null is returned and AddRule stops.
            if (_CurrentRuleCollection == null || _CurrentRuleCollection.ParentRuleGroup == null)
            {
                return null;
            }
            // Uses the parameterless constructor of RType; RType must be overridden to a non-null
            // Rule subtype.
            var aRule = (Rule)Activator.CreateInstance(RType);
            // AddRule then calls CheckAndPrepareRule, whose base version replaces this group with
            // Group.
            aRule.ParentGroup = _CurrentRuleCollection.ParentRuleGroup;
            // Placeholder description shown until the user edits the rule.
            aRule.Description = "...";
            return aRule;
        }

        /// <summary>
        /// Creates a rule, lets CheckAndPrepareRule accept or reject it, inserts it, redraws the
        /// list, selects it and scrolls to it.
        /// </summary>
        protected virtual void AddRule()
        {
            if (CurrentRuleCollection == null)
            {
                return;
            }

            // Null means the current collection or its parent group is missing.
            Rule newRule = CreateConcreteRuleInstance();
            if (newRule == null)
            {
                return;
            }

            // apply specific information to newRule
            if (!CheckAndPrepareRule(newRule))
            {
                return;
            }

            // With no selection, the rule goes after the highest-ranked rule, or is simply added
            // when the collection is empty. With a selection, it goes before the first selected
            // line.
            if (gpoPropertyListView.SelectedLines.Count <= 0)
            {
                // insert at the end
                Rule lastItem = CurrentRuleCollection.Rules.OrderBy(r => r.Rank).LastOrDefault();
                if (lastItem != null)
                {
                    CurrentRuleCollection.InsertAfter(newRule, lastItem);
                }
                else
                {
                    CurrentRuleCollection.Add(newRule);
                }
            }
            else
            {
                // if there are selected rule, insert 
                Rule firstRule = gpoPropertyListView.SelectedLines.FirstOrDefault().Tag as Rule;
                // Uses the first line of SelectedLines, which may not be the lowest rank when the
                // list is sorted on another column.
                CurrentRuleCollection.InsertBefore(newRule, firstRule);
            }

            // Must run before SetSelection, because DisplayRules rebuilds the lines and resets the
            // selection.
            DisplayRules();
            gpoPropertyListView.SetSelection(t => t == newRule);
            // select new item.

            gpoPropertyListView.ScrollSelectionIntoView();
        }
        #endregion

        #region AbstractRulePanel

        // implement those methods

        public virtual void DisplayRule(Rule rule, TextBoxSearchArgs filter = null)
        {
        }

        /// <summary>
        /// Default hook called before any rule is added, pasted or imported. It assigns Group and
        /// accepts the rule; returning false makes each caller skip that rule.
        /// </summary>
        public virtual bool CheckAndPrepareRule(Rule rule)
        {
            // Overwrites any ParentGroup set earlier, such as the one from
            // CreateConcreteRuleInstance.
            rule.ParentGroup = Group;
            // return true if check is ok.
            return true;
        }
        #endregion

        #region Import group of rules

        /// <summary>
        /// Loads each file into TempRules and adds the accepted rules to the current collection.
        /// Runs inside the wait dialog. A cancelled or unrecognized load stops the loop, skipping
        /// the remaining files and the final summary. Rejected rules are counted and reported once
        /// at the end.
        /// </summary>
        internal virtual void DoImportThreaded(IWin32Window sender, string[] filenames)
        {
            // TempRules must be non-null; it is emptied once before the loop starts.
            TempRules.Clear();
            int numberOfIncorrectRules = 0;
            foreach (string item in filenames)
            {
                // Loads the file into TempRules under TempRules.PolicyGuid. The last error is then
                // read from the GPO service for reporting.
                UserActionResult result = GPOController.LoadPolicyXmlFromFile(TempRules, TempRules.PolicyGuid, item, true, false, false);
                var severity = Services.Gpo.LastErrorSeverity;
                var message = Services.Gpo.LastErrorMessage;
                if (result != UserActionResult.Cancelled)
                {
                    // Unknown is treated as a failed load: the service message is logged, or
                    // "invalid file" when there is none, and the import ends.
                    if (result == UserActionResult.Unknown)
                    {
                        if (string.IsNullOrEmpty(message))
                        {
                            Logger.Instance.LogUserMessage(Messages.FormatString("Rule import failed : {0}", Messages.GetString("invalid file!")), eMessageSeverity.Error);
                        }
                        else
                        {
                            Logger.Instance.LogUserMessage(Messages.FormatString("Rule import failed : {0}", message), severity);
                        }
                        return;
                    }
                    // Each loaded rule gets a fresh rank from the current collection, and Rid -1,
                    // presumably marking it as a rule not yet stored.
                    foreach (Rule item2 in TempRules)
                    {
                        if (item2 != null)
                        {
                            item2.Rank = CurrentRuleCollection.GenerateRank();
                            item2.Rid = -1L;
                        }
                    }
                    // Policy identifiers are checked and resolved only when an
                    // ApplicationControlRule is present.
                    if (TempRules.Rules.OfType<ApplicationControlRule>().Any())
                    {
                        GPOController.CheckAndResolvePolicyIdentifiersInRuleCollection(TempRules);
                    }
                    foreach (Rule importedRule in TempRules)
                    {
                        if (importedRule != null)
                        {
                            // Rejected rules are logged by name and counted instead of added.
                            if (CheckAndPrepareRule(importedRule))
                            {
                                _CurrentRuleCollection.Add(importedRule);
                            }
                            else
                            {
                                Logger.Instance.LogUserMessage(string.Format(Messages.GetString("Rule import failed : {0}"), importedRule.RuleName), eMessageSeverity.Warning);
                                numberOfIncorrectRules++;
                            }
                        }
                    }

                    // Ranks are compacted after each file, so the next file's GenerateRank calls
                    // start from a consistent collection.
                    CurrentRuleCollection.EnsureRanksAreValid();
                }
                else
                {
                    Logger.Instance.LogUserMessage(Messages.FormatString("Rule import failed : {0}", Messages.GetString("user cancelled.")), eMessageSeverity.Warning);
                    return;
                }
            }
            // One rejected rule gives the singular message and several give the plural one with
            // the count; for example 3 rejected rules show the plural message formatted with 3.
            if (numberOfIncorrectRules > 1)
            {
                MessageBoxes.ShowWarningOK_NoTranslate(sender, Messages.FormatString("__g_rules_not_imported_plural__", numberOfIncorrectRules));
            }
            else if (numberOfIncorrectRules == 1)
            {
                MessageBoxes.ShowWarningOK(sender, "__g_rules_not_imported__");
            }

            // Reached only when no file was cancelled or failed.
            Logger.Instance.LogUserMessage(Messages.FormatString(Messages.GetString("Data Import completed")), eMessageSeverity.Valid);
        }
        #endregion

        #region Copy past cut...

        #region Alt+C

        /// <summary>
        /// Serializes clones of the selected rules to XML and puts the UTF-8 text on the system
        /// clipboard, for Alt+V to read back.
        /// </summary>
        private void AltC_Copy()
        {
            try
            {
                // An empty selection leaves both the clipboard and TempRules untouched.
                if (gpoPropertyListView.SelectedLines.Count <= 0)
                {
                    return;
                }
                TempRules.Clear();

                foreach (ListViewLineEx line in gpoPropertyListView.SelectedLines)
                {
                    var myRule = line.Tag as Rule;
                    // Clones are serialized so the originals keep their parent collection. Every
                    // Tag must be a Rule, or the null from "as" throws here and is swallowed
                    // below.
                    TempRules.Add(myRule.Clone());
                }

                // The XML bytes are decoded as UTF-8 text, and Alt+V encodes them back the same
                // way.
                Clipboard.SetDataObject(Encoding.UTF8.GetString(XmlUtils.SaveConfigurationToByteArray(TempRules)));
            }
            catch (Exception)
            {
                // Do nothing.
            }

            // TempRules is emptied afterwards, so Alt+C also empties the Ctrl+C buffer.
            TempRules.Clear();
        }
        #endregion

        #region Ctrl+C

        /// <summary>
        /// Fills TempRules with clones of the selected rules. Nothing goes to the system clipboard;
        /// CtrlV_Paste reads this buffer.
        /// </summary>
        protected virtual void CtrlC_Copy()
        {
            // An empty selection keeps the previous buffer, so an earlier copy can still be
            // pasted.
            if (gpoPropertyListView.SelectedLines.Count <= 0)
            {
                return;
            }

            TempRules.Clear();

            foreach (ListViewLineEx line in gpoPropertyListView.SelectedLines)
            {
                var aRule = line.Tag as Rule;
                // Clones keep the buffer independent of later edits to the originals.
                TempRules.Add(aRule.Clone());
            }
        }
        #endregion

        #region Ctrl+X

        /// <summary>
        /// Copies first so the buffer is filled even when the panel is locked. The removal, with no
        /// confirmation, and the redraw happen only when unlocked.
        /// </summary>
        protected virtual void CtrlX_Copy()
        {
            CtrlC_Copy();

            if (!Locked)
            {
                RemoveRules(gpoPropertyListView, false, true);
                DisplayRules();
            }
        }
        #endregion

        #region Ctrl+V, Alt+V

        /// <summary>
        /// Inserts clones of the given rules into a chosen target and selects them. Target order:
        /// the collection and group of the single selected rule, where clones go before that rule;
        /// else the current collection and its group; else the default group of Object when it is
        /// an IGroupCollection. Does nothing without a target.
        /// </summary>
        protected void PasteRules(IEnumerable<Rule> rulesToPaste)
        {
            // Locking or disabling copy/paste turns the method into a no-op.
            if (Locked || !CopyPasteAllowed) return;

            // Only an exact single selection gives an insert position; zero or several selected
            // lines append instead.
            var referentialRule = gpoPropertyListView.SelectedLines.Count == 1 ? gpoPropertyListView.SelectedLines.First().Tag as Rule : null;
            RuleCollection targetCollection = null;
            IGroup targetGroup = null;
            if (referentialRule != null)
            {
                targetCollection = referentialRule.ParentCollection;
                targetGroup = referentialRule.ParentGroup;
            }
            else if (_CurrentRuleCollection?.ParentRuleGroup != null)
            {
                targetCollection = _CurrentRuleCollection;
                targetGroup = _CurrentRuleCollection.ParentRuleGroup;
            }
            else if (Object is IGroupCollection grCollection)
            {
                var g = grCollection.FindGroupByName(grCollection.DefaultGroupName);
                if (g != null)
                {
                    targetCollection = g.RuleCollection;
                    targetGroup = g;
                }
            }
            // Both a collection and a group are needed; otherwise nothing is pasted.
            if (targetCollection == null || targetGroup == null)
                return;

            var rulesToSelect = new HashSet<Rule>();
            foreach (Rule rule in rulesToPaste)
            {
                // The source is cloned again, so the same buffer can be pasted several times.
                Rule clonedRule = rule.Clone();
                // The clone's id and parent links are reset so it starts detached from the
                // source's collection and group.
                clonedRule.Rid = -1;
                clonedRule.ParentCollection = null;
                clonedRule.ParentGroup = null;

                // The group set by CheckAndPrepareRule is overridden on the next line by the
                // chosen target group.
                if (CheckAndPrepareRule(clonedRule))
                {
                    clonedRule.ParentGroup = targetGroup;
                    if (referentialRule != null)
                        targetCollection.InsertBefore(clonedRule, referentialRule);
                    else
                    {
                        // Rank -1 is set before Add for appended clones; inserted clones get their
                        // position from InsertBefore.
                        clonedRule.Rank = -1;
                        targetCollection.Add(clonedRule);
                    }
                    // Collected so the pasted rules end up selected after the redraw.
                    rulesToSelect.Add(clonedRule);
                }
            }
            // Derived panels reload their collection first; DisplayRules then redraws before the
            // selection is applied.
            ReloadRuleCollection();
            DisplayRules();
            gpoPropertyListView.SetSelection(t => rulesToSelect.Contains<object>(t));
            gpoPropertyListView.ScrollSelectionIntoView();
        }

        /// <summary>
        /// Pastes rules read back from clipboard XML written by Alt+C. Does nothing while locked or
        /// when the clipboard holds no text.
        /// </summary>
        protected void AltV_Paste()
        {
            if (Locked)
            {
                return;
            }

            // The buffer is replaced by the clipboard rules, which stay in TempRules afterwards,
            // so a later Ctrl+V pastes them again.
            TempRules.Clear();
            // Paste from clipboard.
            string result = string.Empty;
            IDataObject iData = Clipboard.GetDataObject();
            // Only text clipboard content is parsed; anything else ends the method.
            if (iData.GetDataPresent(DataFormats.Text))
            {
                result = (string)iData.GetData(DataFormats.Text);
            }
            else
            {
                return;
            }

            // Encodes the text back to UTF-8 bytes, matching the decoding in Alt+C.
            XmlUtils.LoadConfiguration(TempRules, Encoding.UTF8.GetBytes(result));

            // An empty parse result pastes nothing.
            if (TempRules.Count > 0)
            {
                PasteRules(TempRules.Rules);
            }
        }

        /// <summary>
        /// Pastes the Ctrl+C or Ctrl+X buffer. Unlike the other paths, it tolerates a null
        /// TempRules.
        /// </summary>
        protected virtual void CtrlV_Paste()
        {
            if (Locked)
            {
                return;
            }

            if (TempRules == null || TempRules.Count == 0)
            {
                return;
            }

            PasteRules(TempRules.Rules);
        }
        #endregion
        #endregion

        #region State

        /// <summary>
        /// Sets the enable state on items that are SKObject; other items are ignored. Only Enabled
        /// and Disabled change State; any other value leaves the item unchanged unless an override
        /// handles it.
        /// </summary>
        protected virtual void ChangeItemState(object item, ItemState newState)
        {
            var itemAsSkModel = item as SKObject;
            if (itemAsSkModel == null)
            {
                return;
            }

            switch (newState)
            {
                case ItemState.Enabled:
                    itemAsSkModel.State = EEnableState.Enabled;
                    break;

                case ItemState.Disabled:
                    itemAsSkModel.State = EEnableState.Disabled;
                    break;
            }
        }

        /// <summary>
        /// Applies the new state to each line's Tag, then ends the list refresh so the new states
        /// are drawn. Errors are logged rather than thrown.
        /// </summary>
        private void ChangeSelectedItemsState(ListViewLineCollectionEx collection, ItemState newState)
        {
            try
            {
                foreach (ListViewLineEx line in collection)
                {
                    ChangeItemState(line.Tag, newState);
                }
                gpoPropertyListView.EndRefresh();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }
        #endregion

        #region ???
        /// <summary>
        /// Orders two rules by ascending Rank, for example rank 2 before rank 5. Both arguments
        /// must be Rule instances, or the casts throw.
        /// </summary>
        protected static int RankColumnComparer(object a, object b)
        {
            var aRule = (Rule)a;
            var bRule = (Rule)b;

            return aRule.Rank.CompareTo(bRule.Rank);
        }
        #endregion
    }
}
