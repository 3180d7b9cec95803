/*
 * Edits one script (an SKGpo) as a tree of statements. The tree view shows the gpo as its root,
 * with keywords, tests, results and actions beneath it, and the property grid shows the selected
 * statement, with a helper name and description in the info labels. Setting CurrentGpo or Object
 * calls UpdateUserInterface, which goes through RefreshView to rebuild the tree from the statement
 * graph and reselect the statement remembered for that gpo in _Selected. Edits come from the
 * context menu, the Delete key, drag and drop, and grid changes; each one changes the statements'
 * Children collections directly and then calls RefreshView. Editing works only while the gpo is in
 * the CheckedOut database state, and user-defined references are checked for circular dependencies
 * before they are accepted.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using DalsaVio.ComponentModel;

using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Keywords;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.StatementGuidTypeConverters;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ResultTypes;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes;
using Action = DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes.Action;


using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio._Localization;
using System.Drawing;
using VelraBex.PluginsArea.Environment;
using DalsaVio.VelraBex.Services;
using System.Data;
using VelraBex.Shared.State;
using static DalsaVio._Controls.Drawing;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex.PluginsArea.ScriptResourcesPanels;
using DalsaVio.VelraBex.Plugins.GpoEditor.IHM.ScriptExplorer;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.PluginsArea.Panels.Resources;


namespace DalsaVio.VelraBex.PluginsArea.ScriptResourcesPanels.InnerPanels
{
    public partial class BatchEditorPanel : SkyUserControl, IBrowsableListView
    {
        /// <summary>
        /// Gets or sets the environment.
        /// </summary>
        /// <value>The environment.</value>
        [Browsable(false)]
        public SKEnvironment Environment
        {
            // Scope used by RefreshGpos to list the tests, actions and other gpos. While it is
            // null, RefreshGpos does nothing and the static reference lists keep whatever they
            // last held.
            get;
            set;
        }

        /// <summary>
        /// Backing store for CurrentGpo. It is also the key into _Selected, so RefreshView expects
        /// the CurrentGpo setter to have registered it there first.
        /// </summary>
        private SKGpo _currentGpo = null;

        /// <summary>
        /// Gets or sets the current gpo.
        /// </summary>
        /// <value>The current gpo.</value>
        [Browsable(false)]
        public SKGpo CurrentGpo
        {
            get
            {
                return _currentGpo;
            }
            // The first time a gpo is seen, it is registered in _Selected with no remembered
            // selection, so RefreshView can index _Selected by it. A gpo seen before keeps its
            // last selection, so switching back to it reselects the same statement.
            set
            {
                _currentGpo = value;

                if (_currentGpo != null && !_Selected.ContainsKey(_currentGpo))
                {
                    _Selected.Add(_currentGpo, null);
                }

                // Runs even when the same gpo is assigned again, so assigning rebuilds the tree;
                // assigning null empties the tree and the property window.
                UpdateUserInterface();
            }
        }

        [Browsable(false)]
        public Object Object
        {
            // Write-only setter. Any object that is not an SKGpo, null included, becomes null and
            // clears the tree and the property window.
            set
            {
                CurrentGpo = value as SKGpo;
            }
        }

        [Browsable(false)]
        public long Module
        {
            get
            {
                // The module value lives only in the property grid; the panel keeps no copy of it.
                return propertyGridView1.Module;
            }
            set
            {
                propertyGridView1.Module = value;
            }
        }

        [Browsable(false)]
        public bool Locked
        {
            get
            {
                return propertyGridView1.Locked;
            }
            // Locking also turns off AllowDrop on the tree, so statements cannot be moved by drag
            // and drop. RefreshPropertyWindow sets the grid's Locked from the checkout state on
            // every refresh, so a value set here can be replaced after the next refresh, while
            // AllowDrop stays as set.
            set
            {
                treeView1.AllowDrop = !value;
                propertyGridView1.Locked = value;
            }
        }

        [Browsable(false)]
        public BrowsableAttributeHandler CanBrowseItem
        {
            get
            {
                return propertyGridView1.CanBrowseItem;
            }
            set
            {
                propertyGridView1.CanBrowseItem = value;
            }
        }

        /// <summary>
        /// Tree scroll offsets, saved in RefreshView before the nodes are rebuilt and put back in
        /// EndBuildTree so the view keeps its place. They are static, so all instances of the panel
        /// share one saved pair.
        /// </summary>
        private static int _HScrollPosition;
        private static int _VScrollPosition;

        /// <summary>
        /// True while RefreshView is rebuilding the tree. A nested RefreshView call during that
        /// time returns at once without doing anything.
        /// </summary>
        private bool _refreshing;

        /// <summary>
        /// The last selected statement for each gpo shown, or null when nothing has been picked
        /// yet. The CurrentGpo setter and AfterSelect fill it, and RefreshView reads it to reselect
        /// the same statement object after a rebuild.
        /// </summary>
        private readonly Dictionary<SKGpo, IStackable> _Selected = new Dictionary<SKGpo, IStackable>();

        public BatchEditorPanel()
        {
            // The order matters. The designer controls must exist before DalsavioLoadComponent
            // sets their texts and fonts, and SetupImages adds the keyed icons that BuildTree and
            // DeployStatements later look up by name.
            InitializeComponent();
            DalsavioLoadComponent();
            SetupImages();
        }

        /// <summary>
        /// Replaces the designer's fixed menu captions with localized strings from Messages, and
        /// applies the theme font and info colour to the description header.
        /// </summary>
        private void DalsavioLoadComponent()
        {
            label1.Font = Fonts.MediumBold;
            panel4.BackColor = Colors.Info;

            menuItemIFAND.Text = Messages.GetString("__g_m_ifand__");
            menuItemIFOR.Text = Messages.GetString("__g_m_ifor__");
            menuItemIFNOT.Text = Messages.GetString("__g_m_ifnot__");

            menuItemAddStatement.Text = Messages.GetString("__g_m_addstatement__");
            menuItemAddBuiltInTest.Text = Messages.GetString("__g_m_addstatementtest__");
            menuItemAddUserDefinedTest.Text = Messages.GetString("__g_m_addusertest__");
            menuItemAddBuiltInAction.Text = Messages.GetString("__g_m_addstatementaction__");
            menuItemAddUserDefinedAction.Text = Messages.GetString("__g_m_adduseraction__");

            menuItemRemove.Text = Messages.GetString("__g_m_remove__");
        }

        /// <summary>
        /// Call all function to update local copie of the Module and repaint user interface
        /// </summary>
        public void UpdateUserInterface()
        {
            // With a gpo, the whole view is rebuilt by RefreshView. Without one, the tree is
            // emptied and the grid and both info labels are cleared, because
            // RefreshPropertyWindow(null) finds no helper.
            if (_currentGpo != null)
            {
                RefreshView();
                return;
            }

            treeView1.BeginUpdate();
            treeView1.Nodes.Clear();
            treeView1.EndUpdate();

            RefreshPropertyWindow(null);
        }

        /// <summary>
        /// Setups the images.
        /// </summary>
        public void SetupImages()
        {
            // Icons are stored under string keys that BuildTree and DeployStatements resolve with
            // IndexOfKey. A key renamed here but not there gives index -1 for those nodes. The
            // 'ReloadBatch' key is the one used for built-in actions, and 'Actions' marks
            // user-defined ones.
            BatchImageList.Images.Add("Keyword", _Resources.Shared.generic_action_settings);
            BatchImageList.Images.Add("BuiltinTest", _Resources.Shared.policy_script_test);
            BatchImageList.Images.Add("UserDefinedTest", _Resources.Shared.policy_script_test);
            BatchImageList.Images.Add("Actions", _Resources.Shared.policy_script_action);
            BatchImageList.Images.Add("Batch", _Resources.Shared.policy_script_script);
            BatchImageList.Images.Add("ReloadBatch", _Resources.Shared.policy_script_action);
            BatchImageList.Images.Add("ResultTrue", _Resources.Shared.generic_notification_allowed);
            BatchImageList.Images.Add("ResultFalse", _Resources.Shared.generic_notification_denied);

            treeView1.ImageList = BatchImageList;
        }

        /// <summary>
        /// Gets the current.
        /// </summary>
        /// <returns></returns>
        private IStackable GetCurrent()
        {
            try
            {
                if (treeView1 == null || treeView1.Nodes == null)
                {
                    return null;
                }

                // With no node selected, commands act on the gpo itself. For example, IF AND then
                // adds the keyword directly under the script. A selected node whose Tag is not
                // IStackable gives null.
                if (treeView1.SelectedNode == null)
                {
                    return CurrentGpo as IStackable;
                }
                else
                {
                    return treeView1.SelectedNode.Tag as IStackable;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
            return null;
        }

        #region Context menu
        /// <summary>
        /// Handles the Popup event of the contextMenu1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void contextMenuStripTreeview_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // A gpo that is not checked out gets no menu at all. Cancelling the opening here
                // is what keeps the tree read-only from the mouse.
                if (!IsCheckedOut(CurrentGpo))
                {
                    e.Cancel = true;
                    return;
                }

                // The menu is rebuilt on every opening: refresh the reference lists, restore the
                // full item set with everything disabled, enable what fits the selection, fill the
                // submenus, and then drop what stayed disabled. RefreshGpos comes first so the
                // user-defined submenus below list the gpos of the current environment.
                RefreshGpos();

                DisableAllMenuItems();

                contextMenu1_Popup();

                // Both builders return early when their parent item is disabled, so only the
                // submenus that BuildBatchMenu just enabled get filled.
                BuildBuiltsInMenuItems(this.menuItemAddBuiltInTest, Test.BuiltInTests, this.menuItemAddBuiltInTest_Click);
                BuildUserDefinedMenuItems(this.menuItemAddUserDefinedTest, SKTestGuidTypeConverter.TestList, this.menuItemAddUserDefinedTest_Click);

                BuildBuiltsInMenuItems(this.menuItemAddBuiltInAction, Action.BuiltInActions, this.menuItemAddBuiltInAction_Click);
                BuildUserDefinedMenuItems(this.menuItemAddUserDefinedAction, SKActionGuidTypeConverter.ActionList, this.menuItemAddUserDefinedAction_Click);

                // The index advances only when the item stays. A removal shifts the next item into
                // slot i, so advancing after it would skip that item. Removed items come back on
                // the next opening through DisableAllMenuItems.
                for (int i = 0; i < contextMenuStripTreeview.Items.Count;)
                {
                    ToolStripItem mi = contextMenuStripTreeview.Items[i];
                    if (!mi.Enabled)
                    {
                        contextMenuStripTreeview.Items.Remove(mi);
                    }
                    else
                    {
                        i++;
                    }
                }
                // Lays the strip out again after the removals, so its size fits the items that are
                // left.
                contextMenuStripTreeview.PerformLayout();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Contexts the menu1_ popup.
        /// </summary>
        private void contextMenu1_Popup()
        {
            try
            {
                if (CurrentGpo == null)
                {
                    return;
                }

                // Get the current selected element
                var current = GetCurrent();

                //build this menu and set items visibility
                BuildBatchMenu(CurrentGpo as IStackable, current);

                // only enabled items are visible
                foreach (ToolStripItem tsmi in contextMenuStripTreeview.Items)
                {
                    // Visibility is reset from Enabled on each opening, so an item hidden last
                    // time shows again once BuildBatchMenu enables it.
                    tsmi.Visible = tsmi.Enabled;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Builds the batch menu.
        /// </summary>
        /// <param name="parent">Parent element (batch script)</param>
        /// <param name="current">Current element selected</param>
        private void BuildBatchMenu(IStackable parent, IStackable current)
        {
			// Only turns items on; DisableAllMenuItems has already turned every item off. The
			// checks below are separate ifs, so a statement that matches several types gets all of
			// their items. A null parent or selection leaves the menu empty.
			if (parent == null) return;
			if (current == null) return;

			// An empty user-defined test may take a condition keyword. Only the statement submenu
			// is enabled for it, not the test entries. A null Children collection leaves all of it
			// disabled.
			if (current is UserDefinedTest && ((UserDefinedTest)current).Children != null && ((UserDefinedTest)current).Children.Count <= 0)
			{
				menuItemAddStatement.Enabled = true;
				menuItemIFAND.Enabled = true;
				menuItemIFNOT.Enabled = true;
				menuItemIFOR.Enabled = true;
			}
            // Keywords hold nested keywords and tests, so they get the keyword submenu and both
            // test submenus. The second separator, which sets the test entries apart from the
            // entries after them, is left off when the selection is the gpo passed in as parent.
            if (current is Keyword)
            {
                menuItemAddStatement.Enabled = true;
                menuItemIFAND.Enabled = true;
                menuItemIFNOT.Enabled = true;
                menuItemIFOR.Enabled = true;
                menuItemsplitter1.Enabled = true;
                menuItemAddBuiltInTest.Enabled = true;
                menuItemAddUserDefinedTest.Enabled = true;

                if (current != parent)
                {
                    menuItemsplitter2.Enabled = true;
                }
            }
            // A result branch takes only actions, either built-in or user-defined.
            if (current is DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ResultTypes.Result)
            {
                menuItemAddBuiltInAction.Enabled = true;
                menuItemAddUserDefinedAction.Enabled = true;
            }
            // A user-defined action accepts further actions in the same way as a result. Its third
            // separator is enabled only when it is neither the root nor a result.
            if (current is UserDefinedAction)
            {
                menuItemAddBuiltInAction.Enabled = true;
                menuItemAddUserDefinedAction.Enabled = true;

                if (current != null && current != parent && !(current is Result))
                {
                    menuItemsplitter3.Enabled = true;
                }
            }
            // Only built-in tests, built-in actions and keywords get a Remove entry; user-defined
            // tests and actions and results do not. The Delete key path in treeView1_KeyDown
            // checks only the checkout state, not these rules.
            if ((current is Test && !(current is UserDefinedTest)) || (current is Action && !(current is UserDefinedAction)) || current is Keyword)
            {
                menuItemRemove.Enabled = true;
            }
        }

        private void DisableAllMenuItems()
        {
            // The previous opening removed the disabled items, so the full top-level list is put
            // back in design order. Every item, including the IF entries in the statement submenu,
            // is then reset to disabled before BuildBatchMenu runs.
            contextMenuStripTreeview.Items.Clear();
            contextMenuStripTreeview.Items.AddRange(new ToolStripItem[] { this.menuItemAddStatement,
                                                                                                         this.menuItemsplitter1,
                                                                                                         this.menuItemAddBuiltInTest,
                                                                                                         this.menuItemAddUserDefinedTest,
                                                                                                         this.menuItemsplitter2,
                                                                                                         this.menuItemAddBuiltInAction,
                                                                                                         this.menuItemAddUserDefinedAction,
                                                                                                         this.menuItemsplitter3,
                                                                                                         this.menuItemRemove});

            menuItemAddStatement.Enabled = false;
            menuItemIFAND.Enabled = false;
            menuItemIFNOT.Enabled = false;
            menuItemIFOR.Enabled = false;

            menuItemAddBuiltInTest.Enabled = false;
            menuItemAddUserDefinedTest.Enabled = false;

            menuItemAddBuiltInAction.Enabled = false;
            menuItemAddUserDefinedAction.Enabled = false;

            menuItemRemove.Enabled = false;

            menuItemsplitter1.Enabled = false;
            menuItemsplitter2.Enabled = false;
            menuItemsplitter3.Enabled = false;
        }

        /// <summary>
        /// Builds the builts in menu items.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="statements">The tests.</param>
        /// <param name="AddTestHandler">The add test handler.</param>
        private void BuildBuiltsInMenuItems(ToolStripMenuItem item, SKStatementCollection statements, EventHandler AddTestHandler)
        {
            try
            {
                if (item == null || statements == null || AddTestHandler == null)
                {
                    return;
                }
                // A disabled parent keeps its old entries, but those are never shown, because the
                // Opening handler removes the disabled parent from the menu.
                if (!item.Enabled)
                {
                    return;
                }

                // Each name is split at its first '~' only, into a group and an entry.
                // 'Files~Exists' goes into a 'Files' submenu as 'Exists', 'a~b~c' becomes group
                // 'a' with entry 'b~c', and a name without '~' goes straight under item. The
                // groups map lets later names with the same prefix join the submenu that already
                // exists.
                var separators = new string[] { "~" };
                // Cleared on every opening, so the entries follow the current statement list.
                item.DropDownItems.Clear();
                var groups = new Dictionary<string, ToolStripMenuItem>();
                foreach (SKStatement statement in statements)
                {
                    var names = statement.Name.Split(separators, 2, StringSplitOptions.None);
                    if (names.Length == 2)
                    {
                        ToolStripMenuItem groupItem = null;
                        if (groups.ContainsKey(names[0]))
                        {
                            groupItem = groups[names[0]];
                        }
                        else
                        {
                            groupItem = new ToolStripMenuItem(names[0]);
                            groupItem.Tag = "group";
                            item.DropDownItems.Add(groupItem);
                            groups[names[0]] = groupItem;
                        }
                        ToolStripMenuItem submi = new ToolStripMenuItem(names[1]);
                        // The Tag holds the template statement. The click handler reads it back
                        // through GetMenuItemTag and creates a new instance of the same type.
                        // Group headers carry the string "group" as their Tag and have no click
                        // handler.
                        submi.Tag = statement;
                        submi.Click += AddTestHandler;
                        groupItem.DropDownItems.Add(submi);
                    }
                    else
                    {
                        ToolStripMenuItem submi = new ToolStripMenuItem(statement.Name);
                        submi.Tag = statement;
                        submi.Click += AddTestHandler;
                        item.DropDownItems.Add(submi);
                    }
                }
                groups.Clear();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Builds the user defined menu items.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="statements">The statements.</param>
        /// <param name="AddTestHandler">The add test handler.</param>
        private void BuildUserDefinedMenuItems(ToolStripMenuItem item, ICollection<SKGpo> statements, EventHandler AddTestHandler)
        {
            try
            {
                if (item == null || !item.Enabled)
                {
                    return;
                }
                if (statements == null || AddTestHandler == null)
                {
                    return;
                }

                // Uses the same '~' grouping as BuildBuiltsInMenuItems. An empty list disables the
                // parent item, so the Opening cleanup removes it from the menu.
                item.DropDownItems.Clear();
                if (statements.Count == 0)
                {
                    item.Enabled = false;
                    return;
                }

                item.Enabled = true;

                var separators = new string[] { "~" };
                var groups = new Dictionary<string, ToolStripMenuItem>();
                foreach (SKGpo statement in statements)
                {
                    var names = statement.Name.Split(separators, 2, StringSplitOptions.None);
                    // Entries go to the top level of item unless the name has a group prefix; in
                    // that case parentItems is pointed at that group's submenu.
                    ToolStripItemCollection parentItems = item.DropDownItems;
                    if (names.Length == 2)
                    {
                        ToolStripMenuItem groupItem = null;
                        if (groups.ContainsKey(names[0]))
                        {
                            groupItem = groups[names[0]];
                        }
                        else
                        {
                            groupItem = new ToolStripMenuItem(names[0]);
                            groupItem.Tag = "group";
                            item.DropDownItems.Add(groupItem);
                            groups[names[0]] = groupItem;
                        }
                        parentItems = groupItem.DropDownItems;
                    }
                    ToolStripMenuItem submi = new ToolStripMenuItem(names.Length == 2 ? names[1] : statement.Name);
                    submi.Tag = statement;
                    // Each candidate is checked against the gpo being edited. One that would
                    // create a circular reference stays listed but disabled, with no click
                    // handler. The path text returned in CircularRef is not used here.
                    Guid GUID = statement.Guid;
                    StringBuilder CircularRef = null;
                    if (Gpo.DoesStatementMakeCircularDependency(CurrentGpo, ref GUID, ref CircularRef))
                    {
                        submi.Enabled = false;
                    }
                    else
                    {
                        submi.Click += AddTestHandler;
                    }
                    parentItems.Add(submi);
                }
                groups.Clear();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Gets the menu item tag.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <returns>IStackable or null reference if the tag is not an IStackable</returns>
        private object GetMenuItemTag(object sender)
        {
            // Returns null for a sender that is not a menu item, and for a Tag that is not
            // IStackable, such as the 'group' string on group headers.
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item == null)
            {
                return null;
            }
            return item.Tag as IStackable;
        }

        #region test
        /// <summary>
        /// Handles the Click event of the menuItemAddBuiltInTest control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void menuItemAddBuiltInTest_Click(object sender, EventArgs e)
        {
            // Declared outside the try so the finally block can find and select the new test's
            // node after the rebuild. It stays null if creation stops early.
            Test newBuiltInTest = null;

            try
            {
                var current = GetCurrent();
                Test t = GetMenuItemTag(sender) as Test;
                if (t == null)
                {
                    return;
                }

                // The menu Tag is only a template. A fresh instance of its concrete type is made
                // with its parameterless constructor, and TestType and Guid are copied over, so
                // each added test is a separate object from the entry in Test.BuiltInTests.
                newBuiltInTest = Activator.CreateInstance(t.GetType()) as Test;
                if (newBuiltInTest == null)
                {
                    return;
                }

                newBuiltInTest.TestType = t.TestType;
                newBuiltInTest.Guid = t.Guid;
                newBuiltInTest.Parent = current;
                // Appended as the last child of the selection, or of the gpo when nothing is
                // selected. The finally block depends on it being last.
                current.Children.Add(newBuiltInTest);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
            finally
            {
                RefreshView();
                // RefreshView reselects the previous selection, which is the parent the test was
                // added under, so the new test is that node's last child. If that does not match,
                // the root's last child is tried, for a test added directly under the gpo.
                // Example: added under a keyword that already had two children, the new test is at
                // Nodes[2] of the selected node.
                if (treeView1.SelectedNode != null && treeView1.SelectedNode.Nodes.Count > 0 && treeView1.SelectedNode.Nodes[treeView1.SelectedNode.Nodes.Count - 1].Tag == newBuiltInTest)
                {
                    treeView1.SelectedNode = treeView1.SelectedNode.Nodes[treeView1.SelectedNode.Nodes.Count - 1];
                }
                else if (treeView1.Nodes[0] != null && treeView1.Nodes[0].Nodes.Count > 0 && treeView1.Nodes[0].Nodes[treeView1.Nodes[0].Nodes.Count - 1].Tag == newBuiltInTest)
                {
                    treeView1.SelectedNode = treeView1.Nodes[0].Nodes[treeView1.Nodes[0].Nodes.Count - 1];
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the menuItemAddUserDefinedTest control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void menuItemAddUserDefinedTest_Click(object sender, EventArgs e)
        {
            // A user-defined test is not copied in. It is added as a DummyTest that points at the
            // chosen gpo through ReferenceGuid and DependsOn.
            DummyTest newDummyTest = null;

            try
            {
                var current = GetCurrent();
                UserDefinedTest t = GetMenuItemTag(sender) as UserDefinedTest;
                if (t == null)
                {
                    return;
                }

                newDummyTest = new DummyTest();

                newDummyTest.Name = t.Name;
                newDummyTest.TestType = t.TestType;
                newDummyTest.ReferenceGuid = t.Guid;
                newDummyTest.DependsOn = t;
                newDummyTest.Parent = current;

                // The cycle check runs again at click time. If adding the reference would make the
                // gpo depend on itself, a user error naming the gpo and the path text from
                // CircularRef is logged and nothing is added.
                Guid GUID = newDummyTest.ReferenceGuid;
                StringBuilder CircularRef = null;
                if (Gpo.DoesStatementMakeCircularDependency(CurrentGpo, ref GUID, ref CircularRef))
                {
                    Logger.Instance.LogUserMessage(string.Format(Messages.GetString("__g_circular_statement_reference__"),
                                                                              CurrentGpo.Name,
                                                                              CircularRef),
                                                   eMessageSeverity.log_error);
                    return;
                }
                current.Children.Add(newDummyTest);
                // Subscribing means later changes to the reference are vetted by
                // ReferencedStatement_ReferenceChangedHandler. DeployStatements attaches the
                // handler again on every rebuild through UpdateMemberChangingHandler.
                newDummyTest.MemberChanging += this.ReferencedStatement_ReferenceChangedHandler;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
            finally
            {
                RefreshView();
                if (treeView1.SelectedNode != null && treeView1.SelectedNode.Nodes.Count > 0 && treeView1.SelectedNode.Nodes[treeView1.SelectedNode.Nodes.Count - 1].Tag == newDummyTest)
                {
                    treeView1.SelectedNode = treeView1.SelectedNode.Nodes[treeView1.SelectedNode.Nodes.Count - 1];
                }
                else if (treeView1.Nodes[0] != null && treeView1.Nodes[0].Nodes.Count > 0 && treeView1.Nodes[0].Nodes[treeView1.Nodes[0].Nodes.Count - 1].Tag == newDummyTest)
                {
                    treeView1.SelectedNode = treeView1.Nodes[0].Nodes[treeView1.Nodes[0].Nodes.Count - 1];
                }
            }
        }
        #endregion

        #region actions
        /// <summary>
        /// Handles the Click event of the menuItemAddBuiltInAction control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void menuItemAddBuiltInAction_Click(object sender, EventArgs e)
        {
            Action newBuiltInAction = null;

            try
            {
                var current = GetCurrent();
                Action act = GetMenuItemTag(sender) as Action;
                if (act == null)
                {
                    return;
                }

                // Like a built-in test, a new instance of the template's type is created, and its
                // Guid and ActionType are copied. It is then appended under the selected result or
                // user-defined action, and the finally block selects it as the last child.
                newBuiltInAction = Activator.CreateInstance(act.GetType()) as Action;

                if (newBuiltInAction == null)
                {
                    return;
                }
                newBuiltInAction.Guid = act.Guid;
                newBuiltInAction.ActionType = act.ActionType;
                newBuiltInAction.Parent = current;
                current.Children.Add(newBuiltInAction);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
            finally
            {
                RefreshView();
                if (treeView1.SelectedNode != null && treeView1.SelectedNode.Nodes.Count > 0 && treeView1.SelectedNode.Nodes[treeView1.SelectedNode.Nodes.Count - 1].Tag == newBuiltInAction)
                {
                    treeView1.SelectedNode = treeView1.SelectedNode.Nodes[treeView1.SelectedNode.Nodes.Count - 1];
                }
                else if (treeView1.Nodes[0] != null && treeView1.Nodes[0].Nodes.Count > 0 && treeView1.Nodes[0].Nodes[treeView1.Nodes[0].Nodes.Count - 1].Tag == newBuiltInAction)
                {
                    treeView1.SelectedNode = treeView1.Nodes[0].Nodes[treeView1.Nodes[0].Nodes.Count - 1];
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the menuItemAddUserDefinedAction control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void menuItemAddUserDefinedAction_Click(object sender, EventArgs e)
        {
            DummyAction newDummyAction = null;

            try
            {
                var current = GetCurrent();
                UserDefinedAction act = GetMenuItemTag(sender) as UserDefinedAction;

                //sanity check
                if (act == null)
                {
                    return;
                }

                // Builds a DummyAction that points at the chosen gpo by ReferenceGuid. Candidates
                // that would form a cycle are disabled in the menu by BuildUserDefinedMenuItems,
                // and later reference changes are vetted by
                // ReferencedStatement_ReferenceChangedHandler.
                newDummyAction = new DummyAction();

                newDummyAction.Name = act.Name;
                newDummyAction.ActionType = act.ActionType;
                newDummyAction.ReferenceGuid = act.Guid;
                newDummyAction.Parent = current;

                current.Children.Add(newDummyAction);

                newDummyAction.MemberChanging += this.ReferencedStatement_ReferenceChangedHandler;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
            finally
            {
                RefreshView();
                if (treeView1.SelectedNode != null && treeView1.SelectedNode.Nodes.Count > 0 && treeView1.SelectedNode.Nodes[treeView1.SelectedNode.Nodes.Count - 1].Tag == newDummyAction)
                {
                    treeView1.SelectedNode = treeView1.SelectedNode.Nodes[treeView1.SelectedNode.Nodes.Count - 1];
                }
                else if (treeView1.Nodes[0] != null && treeView1.Nodes[0].Nodes.Count > 0 && treeView1.Nodes[0].Nodes[treeView1.Nodes[0].Nodes.Count - 1].Tag == newDummyAction)
                {
                    treeView1.SelectedNode = treeView1.Nodes[0].Nodes[treeView1.Nodes[0].Nodes.Count - 1];
                }
            }
        }
        #endregion

        /// <summary>
        /// Handles the Click event of the menuItemRemove control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void menuItemRemove_Click(object sender, EventArgs e)
        {
            // A selection that is not an SKStatement becomes null, which RemoveStatement ignores.
            RemoveStatement(GetCurrent() as SKStatement);
        }

        private void RemoveStatement(SKStatement statement)
        {
            try
            {
                if (statement == null)
                {
                    return;
                }
                // Used by both the menu and the Delete key. It asks for confirmation first, and
                // any answer but Yes leaves the statement in place. The statement's children leave
                // with it, because they hang off the statement that is removed.
                if (MessageBoxes.ShowQuestionYesNo(this, Messages.GetString("Remove selected item(s) ?"), Messages.GetString("__g_Scripts_resources__")) != DialogResult.Yes)
                {
                    return;
                }

                if (statement.Parent == null || statement.Parent == null)
                {
                    return;
                }
                // A statement with no parent, or whose parent has no child collection, is left
                // alone.
                var parent = statement.Parent;
                if (parent == null || parent.Children == null)
                {
                    return;
                }
                parent.Children.Remove(statement);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
            finally
            {
                // The tree is rebuilt even when the user declined or an exception was logged.
                RefreshView();
            }
        }
        #endregion

        /// <summary>
        /// Refreshes the view.
        /// </summary>
        private void RefreshView()
        {
            // Rebuilds the tree in this order: read the remembered selection, refresh the
            // reference lists, clear the grid, save the scroll, clear and rebuild the nodes, and
            // then, in finally, expand, restore the scroll and reselect.
            if (_refreshing)
            {
                return;
            }

            // Store currently selected item
            var selected = _Selected[_currentGpo];

            // The selection remembered for this gpo is read before the rebuild replaces every
            // node, and is handed to EndBuildTree to find the node that holds the same statement
            // object. Indexing _Selected needs _currentGpo to be registered by the CurrentGpo
            // setter.
            try
            {
                // Runs before _refreshing is set. It also resolves the current gpo's dependencies,
                // so references are up to date when the nodes are built and drawn.
                RefreshGpos();

                _refreshing = true;

                // The grid is emptied because the object it showed belonged to a node that is
                // about to be discarded. Reselecting in EndBuildTree raises AfterSelect, which
                // fills the grid again.
                RefreshPropertyWindow(null);

                // The scroll positions are read through Win32 before the nodes are cleared and
                // rebuilt, and EndBuildTree writes them back.
                _VScrollPosition = DalsaVio._Utils.Win32.GetScrollPos((int)treeView1.Handle, (int)ScrollbarType.ScrollbarVertical);
                _HScrollPosition = DalsaVio._Utils.Win32.GetScrollPos((int)treeView1.Handle, (int)ScrollbarType.ScrollbarHorizontal);

                BeginBuildTree();

                if (CurrentGpo != null)
                {
                    BuildTree(CurrentGpo as IStackable, treeView1, contextMenuStripTreeview);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
            finally
            {
                // Runs after any exception too, so the BeginUpdate from BeginBuildTree is closed
                // and the re-entry flag is reset.
                EndBuildTree(selected);
                _refreshing = false;
            }
        }

        /// <summary>
        /// Refreshes the property window.
        /// </summary>
        /// <param name="value">The value.</param>
        private void RefreshPropertyWindow(object value)
        {
            // Locked is worked out again from the checkout state on every call, so a gpo that is
            // not checked out is shown read-only whatever Locked was set to before.
            propertyGridView1.Object = value;
            propertyGridView1.Locked = !IsCheckedOut(CurrentGpo);

            BatchHelper helper = null;

            // Get helper for current value
            Test t = value as Test;
            // The helper is looked up in Test.Helpers or Action.Helpers, using the statement's
            // TestType or ActionType cast to an index. A test is checked before an action. A
            // keyword, a result or null has no helper, and both labels are blanked.
            if (t != null)
            {
                helper = Test.Helpers[(Int32)t.TestType];
            }
            else
            {
                Action a = value as Action;
                if (a != null)
                {
                    helper = Action.Helpers[(Int32)a.ActionType];
                }
            }

            // Update label
            label1.Text = helper == null ? String.Empty : String.Format("{0} :", helper.Name);
            // label1 gets the helper name followed by ' :', for example 'Ping :', and label3 gets
            // the helper's description.
            label3.Text = helper == null ? String.Empty : String.Format("{0}", helper.Description);
        }

        private static bool IsCheckedOut(SKGpo gpo)
        {
            // Checked out means the gpo is in the CheckedOut database state; any other state, or
            // null, is read-only.
            if (gpo != null && gpo.DBState == EDBState.CheckedOut)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the tree.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="treeview">The treeview.</param>
        /// <param name="menu">The menu.</param>
        private void BuildTree(IStackable root, TreeView treeview, ContextMenuStrip menu)
        {
            try
            {
                if (root == null)
                {
                    return;
                }

                // Makes a single root node for the gpo, with the 'Batch' icon, tagged with the gpo
                // so GetCurrent and NodeFromTag can find it.
                int idx = BatchImageList.Images.IndexOfKey("Batch");

                TreeNode node = new TreeNode(root.Label, idx, idx);
                node.Tag = root;

                // Only write access can add statements
                try
                {
                    // The tree is given the menu only for a checked-out gpo. The designer already
                    // assigns the same strip, and the Opening handler cancels it in any other
                    // state.
                    if (IsCheckedOut(root as SKGpo))
                    {
                        treeview.ContextMenuStrip = menu;
                    }
                    // An error while adding children is logged, and the partly built root is still
                    // added, so the tree shows whatever was built.
                    DeployStatements(root.Children, node.Nodes);
                }
                catch (Exception ex)
                {
                    Logger.Instance.ShowException(ex);
                }

                treeview.Nodes.Add(node);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Begins the build tree.
        /// </summary>
        private void BeginBuildTree()
        {
            // Pairs with EndBuildTree. BeginUpdate holds off drawing until the EndUpdate there, so
            // the node-by-node rebuild does not repaint at each step.
            treeView1.BeginUpdate();
            treeView1.Nodes.Clear();
        }

        /// <summary>
        /// Ends the build tree.
        /// </summary>
        private void EndBuildTree(IStackable selected)
        {
            try
            {
                // Every branch is expanded after each rebuild, before the scroll is restored, so
                // the saved offsets apply to the fully expanded tree.
                treeView1.ExpandAll();

                // The scroll is set without redrawing while updates are still held off, and
                // EndUpdate then repaints once. The selection is set last, once the tree is
                // visible again.
                DalsaVio._Utils.Win32.SetScrollPos((int)treeView1.Handle, (int)ScrollbarType.ScrollbarVertical, _VScrollPosition, false);
                DalsaVio._Utils.Win32.SetScrollPos((int)treeView1.Handle, (int)ScrollbarType.ScrollbarHorizontal, _HScrollPosition, false);
                treeView1.EndUpdate();

                // NodeFromTag returns null when the remembered statement is no longer in the tree,
                // for example after it was removed, and then nothing is selected.
                treeView1.SelectedNode = NodeFromTag(treeView1.Nodes, selected);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Nodes from tag.
        /// </summary>
        /// <param name="nodes">The nodes.</param>
        /// <param name="tag">The tag.</param>
        /// <returns></returns>
        private static TreeNode NodeFromTag(TreeNodeCollection nodes, IStackable tag)
        {
            try
            {
                // A depth-first search that compares tags by reference, so only the same statement
                // object matches, and a parent is tested before its children. Example: for root R
                // holding keyword K holding test T, a search for T visits R, then K, then T.
                if (nodes == null || tag == null)
                {
                    return null;
                }
                foreach (TreeNode node in nodes)
                {
                    if (node != null)
                    {
                        if ((node.Tag is IStackable) && node.Tag == tag)
                        {
                            return node;
                        }

                        TreeNode found = NodeFromTag(node.Nodes, tag);
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
            return null;
        }

        /// <summary>
        /// Deploys the statements.
        /// </summary>
        /// <param name="statements">The tests.</param>
        /// <param name="nodes">The nodes.</param>
        private void DeployStatements(SKStatementCollection statements, TreeNodeCollection nodes)
        {
            try
            {
                // Mirrors the statement graph into tree nodes, one node per non-null statement, in
                // collection order, and recurses into each statement's Children.
                if (statements == null || nodes == null)
                {
                    return;
                }
                foreach (SKStatement statement in statements)
                {
                    if (statement != null)
                    {
                        // The first branch that matches picks the icon, so the order of the checks
                        // decides it. A statement that matches none keeps -1.
                        Int32 imageIndex = -1;

                        DummyTest dummyTest = statement as DummyTest;
                        DummyAction dummyAction = statement as DummyAction;
                        if (dummyTest != null)
                        {
                            // Attaches the reference-change handler again on every rebuild, so
                            // references that were not added through this panel's menu are vetted
                            // too.
                            dummyTest.UpdateMemberChangingHandler(this.ReferencedStatement_ReferenceChangedHandler);
                            imageIndex = BatchImageList.Images.IndexOfKey("UserDefinedTest");
                        }
                        else if (statement is Test)
                        {
                            imageIndex = BatchImageList.Images.IndexOfKey("BuiltinTest");
                        }
                        else if (dummyAction != null)
                        {
                            dummyAction.UpdateMemberChangingHandler(this.ReferencedStatement_ReferenceChangedHandler);
                            imageIndex = BatchImageList.Images.IndexOfKey("Actions");
                        }
                        else if (statement is Action)
                        {
                            imageIndex = BatchImageList.Images.IndexOfKey("ReloadBatch");
                        }
                        else if (statement is Keyword)
                        {
                            imageIndex = BatchImageList.Images.IndexOfKey("Keyword");
                        }
                        else if (statement is ResultFalse)
                        {
                            imageIndex = BatchImageList.Images.IndexOfKey("ResultFalse");
                        }
                        else if (statement is ResultTrue)
                        {
                            imageIndex = BatchImageList.Images.IndexOfKey("ResultTrue");
                        }

                        var childnode = new TreeNode(statement.Label, imageIndex, imageIndex);
                        // The node Name is the statement's Guid as text, and treeView1_DragDrop
                        // finds nodes by it. Built-in statements copy their template's Guid, so
                        // two copies of the same built-in share a Name; this is why the reselect
                        // after a drop needs exactly one match.
                        childnode.Name = statement.Guid.ToString();
                        childnode.Tag = statement;
                        nodes.Add(childnode);

                        DeployStatements(statement.Children, childnode.Nodes);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Handles the AfterSelect event of the treeView1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.TreeViewEventArgs"/> instance containing the event data.</param>
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Shows the node's statement in the grid and remembers it for the current gpo, so the
            // next RefreshView reselects it. Programmatic selection from EndBuildTree and DragOver
            // also arrives here.
            if (e == null || e.Node == null)
            {
                RefreshPropertyWindow(null);
                return;
            }
            RefreshPropertyWindow(e.Node.Tag);
            _Selected[_currentGpo] = e.Node.Tag as IStackable;
        }

        /// <summary>
        /// Handles the KeyDown event of the treeView1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
        private void treeView1_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Delete removes the selected statement only while the gpo is checked out; no
                // other key is handled.
                if (e.KeyCode == Keys.Delete && IsCheckedOut(CurrentGpo))
                {
                    RemoveStatement(GetCurrent() as SKStatement);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Handles the ItemDrag event of the treeView1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.ItemDragEventArgs"/> instance containing the event data.</param>
        private void treeView1_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // A drag starts only with the left button on a checked-out gpo, and never from the
            // root node or from a result branch, which stay fixed under their parents.
            if (!IsCheckedOut(CurrentGpo))
            {
                return;
            }

            TreeNode moveTreeNode = e.Item as TreeNode;
            if (moveTreeNode == null || (moveTreeNode == treeView1.Nodes[0]) || (moveTreeNode.Tag is Result))
            {
                return;
            }

            if (e.Button == MouseButtons.Left)
            {
                DoDragDrop(moveTreeNode, DragDropEffects.Move);
            }
        }

        private void treeView1_DragOver(object sender, DragEventArgs e)
        {
            // Move is shown anywhere over the tree whenever the dragged data is a node that
            // carries a statement. The actual placement rules are in DragDrop.
            var value = (e.Data as DataObject).GetData(typeof(TreeNode));
            TreeNode moveTreeNode = value as TreeNode;
            if (moveTreeNode != null && moveTreeNode.Tag is SKStatement)
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
            // Keeping the dragged node selected also records it in _Selected through AfterSelect,
            // so the RefreshView after the drop reselects it.
            treeView1.SelectedNode = moveTreeNode;
        }


        private void treeView1_DragDrop(object sender, DragEventArgs e)
        {
            //The Object which is selected and need to move
            var value = (e.Data as DataObject).GetData(typeof(TreeNode));
            TreeNode nodeToMove = value as TreeNode;
            // A node without a parent is the root, which cannot be moved.
            if (nodeToMove == null || nodeToMove.Parent == null)
            {
                return;
            }

            //The Object position which is dropped
            Point dropPoint = treeView1.PointToClient(new Point(e.X, e.Y));
            TreeViewHitTestInfo info = treeView1.HitTest(dropPoint);
            if (info == null || info.Node == null || info.Node == nodeToMove)
            {
                return;
            }

			// A drop onto one of the dragged node's own descendants is refused, found by searching
			// its subtree by Guid name, because it would hang a statement beneath itself.
			if (nodeToMove.Nodes.Find(info.Node.Name, true).Length > 0)
            {
                return;
            }

			var moved = nodeToMove.Tag as SKStatement;
			var target = info.Node.Tag as SKStatement;
			if (moved == null || target == null)
			{
				return;
			}

			// Keywords count on the test side, so tests and keywords move among themselves and
			// anything else, such as an action, moves only onto non-test targets. For example, a
			// test dropped on an action is ignored.
			var isMovedATest = moved is Test || moved is Keyword;
			var isTargetATest = target is Test || target is Keyword;

			// Check move is from either test types or action types
			if (isMovedATest != isTargetATest)
            {
                return;
            }

            //Move to
			if (target is Keyword || target is Result)
            {

                // Dropping on a keyword or a result appends the statement as that target's last
                // child. Dropping on any other statement inserts it among that statement's
                // siblings, in the else branch.
                if (moved.Parent != null)
                {
					moved.Parent.Children.Remove(moved);
                }

                ((SKStatementCollection)target.Children).Add(moved);
                moved.Parent = ((IStackable)target);
            }
            else
            {
                var parent = target.Parent;
				if (parent == null)
				{
					return;
				}
                // The index is taken before the moved statement is taken out. Example with
                // siblings A, B, C: dragging A onto C gives i=2, the removal leaves B, C, and the
                // insert at 2 gives B, C, A. Dragging C onto A gives i=0 and the result C, A, B.
                int i = parent.Children.IndexOf(target);
                if (i == -1)
                {
                    return;
                }

                if (moved.Parent != null)
                {
				    moved.Parent.Children.Remove(moved);
                }

                parent.Children.Insert(i, moved);
				moved.Parent = parent;
            }

            //refrech the tree and select back the good node
            RefreshView();
            // The nodes were rebuilt, so the moved statement is found again by its Guid name. When
            // several nodes share that name, the selection restored by RefreshView is kept.
            TreeNode[] nodes = treeView1.Nodes.Find(nodeToMove.Name, true);
            if ((nodes != null) && (nodes.Length == 1))
            {
                treeView1.SelectedNode = nodes[0];
            }
        }

        #region ADD keywords

        /// <summary>
        /// Handles the Click event of the menuItemIFAND control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void menuItemIFAND_Click(object sender, EventArgs e)
        {
            Keyword newKeyword = null;
            try
            {
                // The keyword's Name is fixed English text, while the menu captions are localized.
                // It is appended as the last child, which the finally block relies on to select
                // it.
                newKeyword = AddKeyWord(GetCurrent(), EKeyword.IfAnd, "IF AND");
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
            finally
            {
                RefreshView();
                if (treeView1.SelectedNode != null && treeView1.SelectedNode.Nodes.Count > 0 && treeView1.SelectedNode.Nodes[treeView1.SelectedNode.Nodes.Count - 1].Tag == newKeyword)
                {
                    treeView1.SelectedNode = treeView1.SelectedNode.Nodes[treeView1.SelectedNode.Nodes.Count - 1];
                }
                else if (treeView1.Nodes[0] != null && treeView1.Nodes[0].Nodes.Count > 0 && treeView1.Nodes[0].Nodes[treeView1.Nodes[0].Nodes.Count - 1].Tag == newKeyword)
                {
                    treeView1.SelectedNode = treeView1.Nodes[0].Nodes[treeView1.Nodes[0].Nodes.Count - 1];
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the menuItemIFOR control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void menuItemIFOR_Click(object sender, EventArgs e)
        {
            Keyword newKeyword = null;
            try
            {
                newKeyword = AddKeyWord(GetCurrent(), EKeyword.IfOr, "IF OR");
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
            finally
            {
                RefreshView();
                if (treeView1.SelectedNode != null && treeView1.SelectedNode.Nodes.Count > 0 && treeView1.SelectedNode.Nodes[treeView1.SelectedNode.Nodes.Count - 1].Tag == newKeyword)
                {
                    treeView1.SelectedNode = treeView1.SelectedNode.Nodes[treeView1.SelectedNode.Nodes.Count - 1];
                }
                else if (treeView1.Nodes[0] != null && treeView1.Nodes[0].Nodes.Count > 0 && treeView1.Nodes[0].Nodes[treeView1.Nodes[0].Nodes.Count - 1].Tag == newKeyword)
                {
                    treeView1.SelectedNode = treeView1.Nodes[0].Nodes[treeView1.Nodes[0].Nodes.Count - 1];
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the menuItemIFNOT control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void menuItemIFNOT_Click(object sender, EventArgs e)
        {
            Keyword newKeyword = null;
            try
            {
                newKeyword = AddKeyWord(GetCurrent(), EKeyword.IfNot, "IF NOT");
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
            finally
            {
                RefreshView();
                if (treeView1.SelectedNode != null && treeView1.SelectedNode.Nodes.Count > 0 && treeView1.SelectedNode.Nodes[treeView1.SelectedNode.Nodes.Count - 1].Tag == newKeyword)
                {
                    treeView1.SelectedNode = treeView1.SelectedNode.Nodes[treeView1.SelectedNode.Nodes.Count - 1];
                }
                else if (treeView1.Nodes[0] != null && treeView1.Nodes[0].Nodes.Count > 0 && treeView1.Nodes[0].Nodes[treeView1.Nodes[0].Nodes.Count - 1].Tag == newKeyword)
                {
                    treeView1.SelectedNode = treeView1.Nodes[0].Nodes[treeView1.Nodes[0].Nodes.Count - 1];
                }
            }
        }

        /// <summary>
        /// Adds the key word.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="type">The type.</param>
        /// <param name="name">The name.</param>
        /// <returns>Keyword created, null if failed</returns>
        private Keyword AddKeyWord(IStackable parent, EKeyword type, string name)
        {
            // Returns null, adding nothing, for an empty name, a null parent, or a parent without
            // a child collection. Otherwise the keyword is appended as the parent's last child.
            if (name == null || name.Length <= 0 || parent == null || parent.Children == null)
            {
                return null;
            }

            Keyword kw = new Keyword(type);

            kw.Parent = parent;
            kw.Name = name;
            parent.Children.Add(kw);

            return kw;
        }

        #endregion

        /// <summary>
        /// Any edit in the grid rebuilds the whole tree so node labels and icons match the edited
        /// statement. The grid is cleared during the rebuild and filled again when the node is
        /// reselected.
        /// </summary>
        private void propertyGridView1_ValueChanged(object Sender, PropertyListViewChangedEventArgs e)
        {
            // Refresh tree view
            RefreshView();
        }

        /// <summary>
        /// Hooked to the MemberChanging event of DummyTest and DummyAction statements. It cancels
        /// the change when the sender is null, or when the new value, read as a Guid, would make
        /// the current gpo depend on itself; in that case a warning naming the gpo and the cycle
        /// text is logged.
        /// </summary>
        public void ReferencedStatement_ReferenceChangedHandler(object sender, MemberChangingEventArgs e)
        {
            if (sender == null)
            {
                e.Cancel = true;
                return;
            }
            Guid GUID = (Guid)e.NewValue;
            StringBuilder CircularRef = null;
            if (Gpo.DoesStatementMakeCircularDependency(CurrentGpo, ref GUID, ref CircularRef))
            {
                e.Cancel = true;
                Logger.Instance.LogUserMessage(string.Format(Messages.GetString("__g_circular_statement_reference__"),
                                                                                  CurrentGpo.Name,
                                                                                  CircularRef),
                                               eMessageSeverity.log_warning);
            }
        }

        /// <summary>
        /// Refreshes the statement lists and makes sure the declared gpos are up to date
        /// for the current Environment
        /// </summary>
        private void RefreshGpos()
        {
            // The five reference lists are static fields on their type converters, so they are
            // shared beyond this panel and replaced on every refresh from the current Environment.
            // The context menu's user-defined submenus read the test and action lists.
            if (Environment != null)
            {
                var currentStatement = CurrentGpo as IStackable;
                // Update TestList
                SKTestGuidTypeConverter.TestList = Gpo.ListGpoFromGpoTypeByEnvironment(GpoType.Test, Environment);
                // Update ActionList
                SKActionGuidTypeConverter.ActionList = Gpo.ListGpoFromGpoTypeByEnvironment(GpoType.Action, Environment);
                // Update SecurityPolicyList
                SKSecurityPolicyGuidTypeConverter.SecurityPolicyList = Gpo.ListGpoFromGpoTypeByEnvironment(GpoType.SecurityPolicy, Environment);
                // Update SKAgentConfigurationList
                SKAgentConfigurationGuidTypeConverter.AgentConfigurationList = Gpo.ListGpoFromGpoTypeByEnvironment(GpoType.AgentConfiguration, Environment);
                //Update SKBatchList
                SKBatchGuidTypeConverter.BatchList = Gpo.ListGpoFromGpoTypeByEnvironment(GpoType.Script, Environment);

                // Runs after the lists are replaced, so the current gpo's statement references are
                // resolved against the gpos just listed.
                Gpo.ResolveStatementDependencies(currentStatement);
            }
        }

        private void treeView1_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // Only unselected nodes whose statement is an IReferencedStatement with an invalid
            // reference get their text drawn here, in the orphan link colour over the node's own
            // back colour or, when that is empty, the tree's. For all other nodes this handler
            // draws nothing.
            if (e.Node != null && (e.State & TreeNodeStates.Selected) == 0 && e.Node.Tag is IReferencedStatement && !((IReferencedStatement)e.Node.Tag).IsReferencedStatementValid)
            {
                TreeView view = sender as TreeView;
                if (view != null)
                {
                    Color backcolor = e.Node.BackColor.IsEmpty ? view.BackColor : e.Node.BackColor;
                    TextRenderer.DrawText(e.Graphics, e.Node.Text, e.Node.NodeFont ?? view.Font, e.Bounds, Colors.Link_Orphan, backcolor, TextFormatFlags.VerticalCenter);
                }
            }
        }

        /// <summary>
        /// Any mouse click on a node, right-clicks included, selects it, so the context menu and
        /// GetCurrent act on the node that was clicked rather than on the previous selection.
        /// </summary>
        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            treeView1.SelectedNode = e.Node;
        }
    }
}
