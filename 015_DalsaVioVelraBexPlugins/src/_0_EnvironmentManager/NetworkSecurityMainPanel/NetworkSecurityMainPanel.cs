/*
 * Edits one network security policy in a two-pane layout. The tree on the left holds three fixed
 * roots: general settings, firewall groups and Wi‑Fi access point groups. The right pane shows
 * whichever of three docked child panels matches the selected node. Assigning Object stores the
 * policy, re-inserts any missing default group and rebuilds the group nodes. Module, Locked and
 * CanBrowseItem are pushed to all three child panels, but their getters read only the visible one.
 * Most tree and menu edits are gated on the policy's DBState being CheckedOut and end with
 * UpdateGroups, which rebuilds the group nodes and then reselects by path.
 */
namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.NetworkSecurityMainPanel
{
    using DalsaVio._Controls;
    using static DalsaVio._Controls.Drawing;
    using DalsaVio._Localization;
    using DalsaVio._Resources;
    using DalsaVio._Utils;
    using DalsaVio.ComponentModel;
    using DalsaVio.VelraBex.Interfaces;
    using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.BasePanels;
    using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
    using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel;
    using DalsaVio.VelraBex.Types;
    using DalsaVio.VelraBex.Types.RuleUtilities;
    using DalsaVio.VelraBex.Types.SecurityPolicy;
    using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity;
    using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    /// <summary>
    /// Implements IBrowsableListView and IObjectBrowsable so a host can treat the whole control as
    /// one panel, while the interface members delegate to the three child panels.
    /// </summary>
    public class NetworkSecurityMainPanel : SkyUserControl, IBrowsableListView, IObjectBrowsable
    {
        /// <summary>
        /// These indices follow the order of the Images.Add calls in DalsavioLoadComponent (settings
        /// 0, folder 1, firewall 2, Wi‑Fi 3), so reordering either side shows the wrong icons.
        /// </summary>
        private const int _generalSettingImageIndex = 0;
        private const int _ruleGroupImageIndex = 1;
        private const int _wifiAccessPoint = 3;
        private const int _firewallImageIndex = 2;

        /// <summary>
        /// The policy being edited; it stays null until Object is assigned an SKNetworkSecurity,
        /// and most handlers dereference it without a check, so they rely on that assignment having
        /// happened.
        /// </summary>
        private SKNetworkSecurity _currentNetworkSecurity;
        /// <summary>
        /// The three root nodes are created once in the constructor, and handlers identify them by
        /// reference comparison; group nodes are rebuilt as their children on every refresh, but
        /// these roots are never replaced.
        /// </summary>
        private readonly TreeNode _networkFirewallNode;
        private readonly TreeNode _wifiAccessPointNode;
        private readonly TreeNode _generalSettingsNode;

        /// <summary>
        /// Holds a reference to the group captured by Copy or Ctrl+C; MenuItemPaste_Click clears it
        /// once a paste passes its type check, whether or not the paste succeeds, so each copy is
        /// pasted at most once.
        /// </summary>
        private IGroup _copiedRuleGroup
        {
            get; set;
        }

        /// <summary>
        /// The visible child panel; the Module, Locked and CanBrowseItem getters read it and
        /// SearchByObject forwards to it, so the constructor sets it before any node is selected.
        /// </summary>
        private IBrowsableListView _currentPanel;

        [Browsable(false)]
        public Int64 Module
        {
            get
            {
                return _currentPanel.Module;
            }

            set
            {
                // Written to all three panels, not just the visible one, so a panel shown later
                // already carries the same module.
                generalSettingsPanel.Module = value;
                networkSecurityRulePanel.Module = value;
                wifiAccessPointRulePanel.Module = value;
            }
        }

        [Browsable(false)]
        public object Object
        {
            set
            {
                // Any value that is not an SKNetworkSecurity, null included, leaves the current
                // policy, panels and tree untouched; only the browsable callback below is still
                // rewired.
                SKNetworkSecurity networkSecurity = value as SKNetworkSecurity;
                // Lets the general panel ask IsBrowsableattrib which properties to show, so Wi‑Fi
                // encryption settings can be hidden depending on ThorState.
                generalSettingsPanel.IsBrowsableAttrib = IsBrowsableattrib;                

                if (networkSecurity != null)
                {
                    _currentNetworkSecurity = networkSecurity;
                    // Assigned rather than added with +=, so the policy reports member changes to
                    // this control's FirewallSettings_changed through whatever the property holds.
                    _currentNetworkSecurity.NotifyCurrentPanel = FirewallSettings_changed;
                    // Every load resets to the general settings view; the rule panels get null so
                    // they drop groups from a previously loaded policy.
                    _currentPanel = generalSettingsPanel;

                    generalSettingsPanel.Show();
                    networkSecurityRulePanel.Hide();
                    wifiAccessPointRulePanel.Hide();

                    generalSettingsPanel.Object = value;
                    networkSecurityRulePanel.Object = null;
                    wifiAccessPointRulePanel.Object = null;

                    // Must run before UpdateGroups so a re-inserted default group already exists
                    // when its node is built.
                    CheckDefaultGroups();

                    UpdateGroups();
                }
            }
        }

        [Browsable(false)]
        public Boolean Locked
        {
            // Reads only the visible panel; the setter keeps all three panels equal, so this
            // normally matches.
            get { return _currentPanel.Locked; }
            set
            {
                generalSettingsPanel.Locked = value;
                networkSecurityRulePanel.Locked = value;
                wifiAccessPointRulePanel.Locked = value;
            }
        }

        [Browsable(false)]
        public BrowsableAttributeHandler CanBrowseItem
        {
            get
            {
                return _currentPanel.CanBrowseItem;
            }
            set
            {
                generalSettingsPanel.CanBrowseItem = value;
                networkSecurityRulePanel.CanBrowseItem = value;
                wifiAccessPointRulePanel.CanBrowseItem = value;
            }
        }
        
        /// <summary>
        /// Takes a collection of objects plus a 1-based position. It selects the tree node for that
        /// position and forwards the adjusted position to the chosen child panel. Example: level 3
        /// checks objects[2]. If that is an IGroupCollection, objects[1] is taken as the group
        /// whose Guid picks the node, and the child panel receives level 1.
        /// </summary>
        public void SearchByObject(Collection<object> objects, int level, long rid)
        {
            level--;

            var currentObject = objects[level];
            // General network settings and Wi‑Fi encryption settings are both edited on the
            // general settings panel, so both cases select the same node.
            if (currentObject is GeneralNetworkActivityProtectionSettings)
            {
                _currentPanel = generalSettingsPanel;

                // The handler is called directly because setting SelectedNode to a node that is
                // already selected raises no AfterSelect, and the panel swap would then be
                // skipped.
                CategoriesTreeview_AfterSelect(this, new TreeViewEventArgs(_generalSettingsNode));
                _NetworkSecurityComponentsTreeview.SelectedNode = _generalSettingsNode;
            }
            if (currentObject is WifiEncryptionSettings)
            {
                _currentPanel = generalSettingsPanel;

                CategoriesTreeview_AfterSelect(this, new TreeViewEventArgs(_generalSettingsNode));
                _NetworkSecurityComponentsTreeview.SelectedNode = _generalSettingsNode;
            }
            if (currentObject is IGroupCollection)
            {
                level--;

                // The group sits one position below the group collection. Its type decides which
                // root's children are searched.
                var rc = objects[level] as RuleCollection;
                if (rc is NetworkFirewallRuleCollection calparent)
                {
                    foreach (TreeNode node in _networkFirewallNode.Nodes)
                    {
                        // Children of the firewall root are all built by CreateGroupsNodes with
                        // firewall groups as Tag, so the cast holds for every node found here.
                        if ((node.Tag as NetworkFirewallRuleCollection).Guid == calparent.Guid)
                        {
                            CategoriesTreeview_AfterSelect(this, new TreeViewEventArgs(node));
                            _NetworkSecurityComponentsTreeview.SelectedNode = node;
                        }
                    }
                }
                if (rc is WifiAccessPointRuleCollection wparent)
                {
                    foreach (TreeNode node in _wifiAccessPointNode.Nodes)
                    {
                        if ((node.Tag as WifiAccessPointRuleCollection).Guid == wparent.Guid)
                        {
                            CategoriesTreeview_AfterSelect(this, new TreeViewEventArgs(node));
                            _NetworkSecurityComponentsTreeview.SelectedNode = node;
                        }
                    }
                }
            }
            // Forwards the already decremented level, so the child panel continues from the next
            // position down.
            if (_currentPanel is IObjectBrowsable browsable)
            {
                browsable.SearchByObject(objects, level, rid);
            }
        }

        /// <summary>
        /// The call order matters. InitializeComponent creates the controls, and
        /// DalsavioLoadComponent fills the image list before the roots are added with their image
        /// indices. The roots are added in the order general, firewall, Wi‑Fi, and UpdateGroups
        /// relies on the general node being Nodes[0].
        /// </summary>
        public NetworkSecurityMainPanel()
        {
            InitializeComponent();
            DalsavioLoadComponent();

            this._currentPanel = this.generalSettingsPanel;

            // Nodes.Add takes key, text, image index and selected image index; each root uses the
            // same icon whether selected or not.
            _generalSettingsNode = _NetworkSecurityComponentsTreeview.Nodes.Add(Messages.GetString("__g_label_general_settings_protection"), Messages.GetString("__g_desc_generalsettings__"), NetworkSecurityMainPanel._generalSettingImageIndex, NetworkSecurityMainPanel._generalSettingImageIndex);
            _networkFirewallNode = _NetworkSecurityComponentsTreeview.Nodes.Add(Messages.GetString("__g_desc_networkfirewall__"), Messages.GetString("__g_desc_networkfirewall__"), NetworkSecurityMainPanel._firewallImageIndex, NetworkSecurityMainPanel._firewallImageIndex);
            _wifiAccessPointNode = _NetworkSecurityComponentsTreeview.Nodes.Add(Messages.GetString("__g_desc_accespointfirewall__"), Messages.GetString("__g_desc_accespointfirewall__"), NetworkSecurityMainPanel._wifiAccessPoint, NetworkSecurityMainPanel._wifiAccessPoint);

        }

        /// <summary>
        /// Replaces the designer's fixed menu texts and group box label with localized strings. It
        /// also loads the four icons in the order the index constants expect and turns on custom
        /// edit labels.
        /// </summary>
        private void DalsavioLoadComponent()
        {
            BackColor = Color.Transparent;

            menuItemRenameGroup.Text = Messages.GetString("__g_m_rename__");
            menuItemAddGroup.Text = Messages.GetString("__g_m_addgroup__");
            menuItemDeleteGroup.Text = Messages.GetString("__g_m_deletegroup__");
            menuItemRemoveGroups.Text = Messages.GetString("__g_m_removeallgroup__");
            menuItemEnable.Text = Messages.GetString("__g_m_enable__");
            menuItemDisable.Text = Messages.GetString("__g_m_disable__");
            menuItemCopy.Text = Messages.GetString("__g_m_copygroup__");
            menuItemPasteAllGroups.Text = Messages.GetString("__g_m_pastegroup__");
            NetworkSecurityGroupBox.Label = Messages.GetString("__g_column_network__security__");

            _CategoriesImageList.Images.Add(Shared.generic_action_settings);
            _CategoriesImageList.Images.Add(Shared.generic_data_folder);
            _CategoriesImageList.Images.Add(Shared.generic_network_firewall);
            _CategoriesImageList.Images.Add(Shared.generic_network_wifi_access_point);

            // The designer leaves this switched off. Turning it on here lets NodeGetEditLabel
            // supply the group's bare Name, whereas the node text can carry a localized disabled
            // suffix.
            _NetworkSecurityComponentsTreeview.CustomNodeEditLabelEnabled = true;
            _NetworkSecurityComponentsTreeview.NodeGetEditLabel += NetworkSecurityComponentsTreeview_NodeGetEditLabel;
        }

        /// <summary>
        /// For nodes without a group Tag, such as the three roots, e.Label is left as it was.
        /// </summary>
        private void NetworkSecurityComponentsTreeview_NodeGetEditLabel(object sender, TreeViewEx.NodeGetEditLabelEventArgs e)
        {
            if (e.Node.Tag is IGroup group)
            {
                e.Label = group.Name;
            }
        }

        /// <summary>
        /// If no group's Name equals DefaultGroupName exactly (case-sensitive), a new TGroup with
        /// that name is inserted at index 0 and an error is logged. An empty collection therefore
        /// always gets a default group. The new() constraint is needed to create TGroup.
        /// </summary>
        private void CheckRuleGroupCollection<TGroup>(IGroupCollection groupCollection, string errorMessageKey) where TGroup : IGroup, new()
        {
            if (!groupCollection.Any(g => g.Name == groupCollection.DefaultGroupName))
            {
                var newGroup = new TGroup
                {
                    Name = groupCollection.DefaultGroupName
                };

                groupCollection.Insert(0, newGroup);

                Logger.Instance.LogUserMessage(Messages.GetString(errorMessageKey),
                    eMessageSeverity.ERROR);
            }
        }

        /// <summary>
        /// Requires _currentNetworkSecurity to be set; both collections are checked on every Object
        /// assignment.
        /// </summary>
        private void CheckDefaultGroups()
        {
            this.CheckRuleGroupCollection<NetworkFirewallRuleCollection>(this._currentNetworkSecurity.NetworkFirewallRuleGroupCollection, "__Missing_Firewallgroup_Error__");
            this.CheckRuleGroupCollection<WifiAccessPointRuleCollection>(this._currentNetworkSecurity.WifiAccessPointRuleGroupCollection, "__Missing_Wifigroup_Error__");
         }

        /// <summary>
        /// General network settings follow only their own IsBrowsable rule. Wi‑Fi encryption
        /// settings are browsable only when that rule allows it and ThorState is Disabled. Senders
        /// of any other type leave e.Browsable unchanged.
        /// </summary>
        private void IsBrowsableattrib(object sender, BrowsableAttributeEventArgs e)
        {
            if (sender is GeneralNetworkActivityProtectionSettings generalSettings)
            {
                e.Browsable = generalSettings.IsBrowsable(generalSettings, e.Name);
            }
            else if (sender is WifiEncryptionSettings wifiSettings)
            {
                e.Browsable = wifiSettings.IsBrowsable(wifiSettings, e.Name) && _currentNetworkSecurity.GeneralNetworkActivityProtectionSettings.ThorState == EEnabledDisabledSetting.Disabled;
            }
        }
        /// <summary>
        /// Records the selected node's path and clears the selection before the group nodes are
        /// destroyed and recreated. The selection is then restored by path, because the old node
        /// objects no longer exist after the rebuild.
        /// </summary>
        private void UpdateGroups()
        {
            List<string> treeNodeFullPath = _NetworkSecurityComponentsTreeview.GetSelectedNodeFullPath();
            _NetworkSecurityComponentsTreeview.SelectedNode = null;

            // The add/paste/delete-all menu is attached to the two group roots only while the
            // policy is CheckedOut; otherwise it is removed, so read-only policies offer no such
            // menu.
            if (_currentNetworkSecurity.DBState == EDBState.CheckedOut)
            {
                _networkFirewallNode.ContextMenu = contextMenuGroup;
                _wifiAccessPointNode.ContextMenu = contextMenuGroup;
            }
            else
            {
                _networkFirewallNode.ContextMenu = null;
                _wifiAccessPointNode.ContextMenu = null;
            }

            CreateGroupsNodes(_currentNetworkSecurity.NetworkFirewallRuleGroupCollection, _networkFirewallNode);
            CreateGroupsNodes(_currentNetworkSecurity.WifiAccessPointRuleGroupCollection, _wifiAccessPointNode);

            // Nodes[0] is the general settings root added first in the constructor, used here as
            // the search start.
            _NetworkSecurityComponentsTreeview.SelectNodeFromFullPath(treeNodeFullPath, _NetworkSecurityComponentsTreeview.Nodes[0]);
        }

        /// <summary>
        /// Discards and rebuilds every child of baseNode from the collection, after
        /// EnsureRanksAreValid has run on it. Each node is keyed by the group's Guid string and
        /// tagged with the group itself, which later handlers read back.
        /// </summary>
        private void CreateGroupsNodes(IGroupCollection groupCollection, TreeNode baseNode)
        {
            baseNode.Nodes.Clear();
            groupCollection.EnsureRanksAreValid();
            foreach (IGroup group in groupCollection)
			{
                TreeNode node = baseNode.Nodes.Add(group.Guid.ToString(), GetGroupNodeDisplayText(group), NetworkSecurityMainPanel._ruleGroupImageIndex, NetworkSecurityMainPanel._ruleGroupImageIndex);
				// SetNodeStyle has to run after Add, because it reads node.TreeView.Font, which is
				// null for a node not yet in a tree.
				SetNodeStyle(node, group);
                node.Tag = group;
                // Nodes start without a context menu, so single-group actions exist only on a
                // CheckedOut policy.
                if (_currentNetworkSecurity.DBState == EDBState.CheckedOut)
                {
                    node.ContextMenu = _currentNetworkSecurity.DBState == EDBState.CheckedOut ? contextMenuSingleGroup : null;
                }
                baseNode.Expand();
            }
        }

        /// <summary>
        /// A firewall group looks normal only if it is Enabled and ThorState is Disabled. A Wi‑Fi
        /// group also needs AllowWifi to be Allowed. Anything else is drawn gray and italic; e.g.
        /// an Enabled firewall group while ThorState is not Disabled appears gray. Keep these
        /// conditions in step with GetGroupNodeDisplayText.
        /// </summary>
        private void SetNodeStyle(TreeNode node, IGroup group)
        {
            if (group is NetworkFirewallRuleCollection)
            {
                if ((group.State == EEnableState.Enabled) && _currentNetworkSecurity.GeneralNetworkActivityProtectionSettings.ThorState == EEnabledDisabledSetting.Disabled)
                {
                    node.ForeColor = Colors.ControlText;
                    node.NodeFont = null;
                }
                else
                {
                    node.ForeColor = Colors.GrayText;
                    node.NodeFont = new Font(node.TreeView.Font, FontStyle.Italic);
                }
            }

            if (group is WifiAccessPointRuleCollection)
            {
                if ((group.State == EEnableState.Enabled) && _currentNetworkSecurity.WifiEncryptionSettings.AllowWifi == eAllowedDenied.Allowed  && _currentNetworkSecurity.GeneralNetworkActivityProtectionSettings.ThorState == EEnabledDisabledSetting.Disabled)
                {
                    node.ForeColor = Colors.ControlText;
                    node.NodeFont = null;
                }
                else
                {
                    node.ForeColor = Colors.GrayText;
                    node.NodeFont = new Font(node.TreeView.Font, FontStyle.Italic);
                }
            }
        }

        /// <summary>
        /// Uses the negation of SetNodeStyle's conditions to decide whether to append the localized
        /// disabled word in parentheses; a group of any other type always gets the suffix.
        /// </summary>
        private string GetGroupNodeDisplayText(IGroup group)
        {
            if (group is NetworkFirewallRuleCollection)
            {
                if ((group.State != EEnableState.Enabled) || _currentNetworkSecurity.GeneralNetworkActivityProtectionSettings.ThorState != EEnabledDisabledSetting.Disabled)
                {
                    return string.Format("{0} ({1})", group.Name, Messages.GetString("__enum_disabled__"));
                }

                return group.Name;
            }

            if (group is WifiAccessPointRuleCollection)
            {
                if ((group.State != EEnableState.Enabled) || _currentNetworkSecurity.WifiEncryptionSettings.AllowWifi != eAllowedDenied.Allowed || _currentNetworkSecurity.GeneralNetworkActivityProtectionSettings.ThorState != EEnabledDisabledSetting.Disabled)
                {
                    return string.Format("{0} ({1})", group.Name, Messages.GetString("__enum_disabled__"));
                }

                return group.Name;
            }

            return string.Format("{0} ({1})", group.Name, Messages.GetString("__enum_disabled__"));
        }

        /// <summary>
        /// All shortcuts are ignored unless the policy is CheckedOut. F2 and Delete rely on
        /// BeforeLabelEdit and MenuItemDeleteGroup_Click to refuse roots and default groups.
        /// </summary>
        private void NetworkSecurityComponentsTreeview_KeyDown(object sender, KeyEventArgs e)
        {
            if (_currentNetworkSecurity.DBState != EDBState.CheckedOut)
            {
                return;
            }

            if (e.KeyCode == Keys.F2 && _NetworkSecurityComponentsTreeview.SelectedNode != null)
            {
                _NetworkSecurityComponentsTreeview.SelectedNode.BeginEdit();
            }
            else if (e.KeyCode == Keys.Delete)
            {
                MenuItemDeleteGroup_Click(sender, new EventArgs());
            }
            else if (e.KeyCode == Keys.V && e.Control)
            {
                // The matching root is selected first because MenuItemPaste_Click pastes only when
                // the selected node is the root of the copied group's type.
                if (_copiedRuleGroup != null)
                {
                    if (_copiedRuleGroup is NetworkFirewallRuleCollection)
                    {
                        _NetworkSecurityComponentsTreeview.SelectedNode = _networkFirewallNode;
                    }
                    else if (_copiedRuleGroup is WifiAccessPointRuleCollection)
                    {
                        _NetworkSecurityComponentsTreeview.SelectedNode = _wifiAccessPointNode;
                    }
                    MenuItemPaste_Click(sender, new EventArgs());
                }
            }
            else if (e.KeyCode == Keys.C && e.Control)
            {
                // Only nodes tagged with a group can be copied, so pressing Ctrl+C on a root keeps
                // the earlier copy.
                if (_NetworkSecurityComponentsTreeview.SelectedNode != null && _NetworkSecurityComponentsTreeview.SelectedNode.Tag is IGroup)
                {
                    _copiedRuleGroup = _NetworkSecurityComponentsTreeview.SelectedNode.Tag as IGroup;
                }
            }
        }

        /// <summary>
        /// Label editing is allowed only on a CheckedOut policy, for group nodes other than the
        /// three roots, and never for a collection's default group. The &amp;&amp; chain
        /// short-circuits, so the casts run only after Tag is known to be an IGroup.
        /// </summary>
        private void GpoGroupsTreeview_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            Boolean isEnabled = _currentNetworkSecurity.DBState == EDBState.CheckedOut && e.Node != null
                     && e.Node != _generalSettingsNode && e.Node != _wifiAccessPointNode && e.Node != _networkFirewallNode
                     && e.Node.Tag is IGroup && ((IGroup)e.Node.Tag).Name != ((IGroup)e.Node.Tag).ParentCollection.DefaultGroupName;

            e.CancelEdit = !isEnabled;
        }

        /// <summary>
        /// Cancels the tree's own commit first, so on every early return the node keeps its old
        /// text. A successful rename writes the text itself, including any disabled suffix.
        /// </summary>
        private async void CategoriesTreeview_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            e.CancelEdit = true;

            if (string.IsNullOrWhiteSpace(e.Label))
            {
                return;
            }

            if (_currentNetworkSecurity.DBState != EDBState.CheckedOut)
            {
                return;
            }

            if (e.Node == _generalSettingsNode || e.Node == _wifiAccessPointNode || e.Node == _networkFirewallNode)
            {
                return;
            }

            string trimmedLabel = e.Label.Trim();
            IGroup oGroup = e.Node.Tag as IGroup;

            if (oGroup == null)
            {
                return;
            }

            // Renaming to the default name is refused with a warning; the comparison is exact,
            // while the duplicate check below ignores case.
            if (trimmedLabel == (oGroup.ParentCollection).DefaultGroupName)
            {
                Logger.Instance.LogUserMessage(Messages.GetString("__g_group_cannot_rename_to_default_name__"), eMessageSeverity.WARNING);
                return;
            }

            // The check includes the group itself, so renaming "Office" to "office" matches its
            // own name and is silently dropped.
            if (oGroup.ParentCollection.Any(g => string.Compare(trimmedLabel, g.Name, StringComparison.OrdinalIgnoreCase) == 0))
            {
                return;
            }

            oGroup.Name = trimmedLabel;
            e.Node.Name = oGroup.Guid.ToString();
            e.Node.Text = GetGroupNodeDisplayText(oGroup);

            if (_currentPanel is GpoRulePanel gpoRulePanel)
            {
                gpoRulePanel.PanelLabel = e.Node.FullPath;
            }

            // The await lets this handler and the tree's edit processing finish before
            // UpdateGroups destroys and recreates e.Node.
            await Task.Delay(50);
            UpdateGroups();
        }

        /// <summary>
        /// Hides all three panels and shows the one chosen here. The roots hand the rule panel
        /// their whole collection, and a group node hands over just its group. A node matching no
        /// case leaves _currentPanel as it was, so the previous panel reappears. The roots are
        /// tested before Tag because they carry none.
        /// </summary>
        private void CategoriesTreeview_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNode nodeCategories = e.Node;

            generalSettingsPanel.Hide();
            wifiAccessPointRulePanel.Hide();
            networkSecurityRulePanel.Hide();

            if (nodeCategories == _generalSettingsNode)
            {
                _currentPanel = generalSettingsPanel;
            }
            else if (nodeCategories == _networkFirewallNode)
            {
                _currentPanel = networkSecurityRulePanel;
                networkSecurityRulePanel.Object = _currentNetworkSecurity.NetworkFirewallRuleGroupCollection;
            }
            else if (nodeCategories.Tag is NetworkFirewallRuleCollection)
            {
                _currentPanel = networkSecurityRulePanel;
                networkSecurityRulePanel.Object = nodeCategories.Tag as NetworkFirewallRuleCollection;
            }
            else if (nodeCategories == _wifiAccessPointNode)
            {
                _currentPanel = wifiAccessPointRulePanel;
                wifiAccessPointRulePanel.Object = _currentNetworkSecurity.WifiAccessPointRuleGroupCollection;
            }
            else if (nodeCategories.Tag is WifiAccessPointRuleCollection)
            {
                _currentPanel = wifiAccessPointRulePanel;
                wifiAccessPointRulePanel.Object = nodeCategories.Tag as WifiAccessPointRuleCollection;
            }
            if (_currentPanel is GpoRulePanel gpoRulePanel)
            {
                // FullPath uses the " / " separator set in the designer, e.g. root text, " / ",
                // then the group's display text.
                gpoRulePanel.PanelLabel = nodeCategories.FullPath;
            }

            _currentPanel.Show();
        }

        /// <summary>
        /// Selects the clicked node for any mouse button, so a right-click context menu acts on
        /// that node. Paste is enabled only when something has been copied.
        /// </summary>
        private void NetworkSecurityComponentsTreeview_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            _NetworkSecurityComponentsTreeview.SelectedNode = e.Node;
            menuItemPasteAllGroups.Enabled = _copiedRuleGroup != null;
        }

        private void MenuItemAddGroup_Click(object sender, EventArgs e)
        {
            TreeNode node = _NetworkSecurityComponentsTreeview.SelectedNode;
            if (node == null)
            {
                return;
            }
            if (_currentNetworkSecurity == null)
            {
                return;
            }

            // Only the two group roots add a group; any other selected node just triggers a
            // rebuild.
            if (node == _wifiAccessPointNode)
            {
                _currentNetworkSecurity.AddWifiAccessPointGroup();
            }
            else if (node == _networkFirewallNode)
            {
                _currentNetworkSecurity.AddNetworkFirewallGroup();
            }

            UpdateGroups();
        }

        /// <summary>
        /// Enable and Disable can be used only while ThorState is Disabled. Disable is shown only
        /// for an enabled group while that holds, and Enable is shown otherwise. Example: an
        /// Enabled group with ThorState not Disabled shows a greyed Enable. The default group can't
        /// be renamed or deleted.
        /// </summary>
        private void ContextMenuSingleGroup_Popup(object sender, EventArgs e)
        {
            if (_NetworkSecurityComponentsTreeview.SelectedNode.Tag is IGroup group)
            {
                bool enabled = _currentNetworkSecurity.GeneralNetworkActivityProtectionSettings.ThorState == EEnabledDisabledSetting.Disabled;
                bool visibleDisable = (group.State == EEnableState.Enabled) && enabled;
                menuItemDisable.Visible = visibleDisable;
                menuItemEnable.Visible = !visibleDisable;
                menuItemEnable.Enabled = enabled;
                menuItemDisable.Enabled = enabled;

                bool isEnabled = group.Name != group.ParentCollection.DefaultGroupName;
                menuItemDeleteGroup.Enabled = isEnabled;
                menuItemRenameGroup.Enabled = isEnabled;
            }
        }

        private void MenuItemEnable_Click(object sender, EventArgs e)
        {
            MenuItemEnableDisableClick(_NetworkSecurityComponentsTreeview.SelectedNode, EEnableState.Enabled);
        }

        private void MenuItemDisable_Click(object sender, EventArgs e)
        {
            MenuItemEnableDisableClick(_NetworkSecurityComponentsTreeview.SelectedNode, EEnableState.Disabled);
        }

        /// <summary>
        /// Sets the new state and rebuilds, so both the node style and the disabled suffix reflect
        /// it.
        /// </summary>
        private void MenuItemEnableDisableClick(TreeNode node, EEnableState newState)
        {
            if (!(node.Tag is IGroup group))
            {
                return;
            }

            group.State = newState;

            UpdateGroups();
        }

        private void MenuItemRenameGroup_Click(object sender, EventArgs e)
        {
            // BeforeLabelEdit still decides whether the edit may start.
            _NetworkSecurityComponentsTreeview.SelectedNode.BeginEdit();
        }

        private void MenuItemDeleteGroup_Click(object sender, EventArgs e)
        {
            TreeNode node = _NetworkSecurityComponentsTreeview.SelectedNode;
            // Roots have no Parent, so only group nodes can be deleted.
            if (node == null || node.Parent == null)
            {
                return;
            }

            IGroup group = node.Tag as IGroup;
            if (group == null)
            {
                return;
            }
            if (group.Name == group.ParentCollection.DefaultGroupName)
            {
                return;
            }

            // The parent root is selected before removal, so the right pane moves off the group
            // that is about to vanish.
            _NetworkSecurityComponentsTreeview.SelectedNode = node.Parent;

            if (group is WifiAccessPointRuleCollection ruleGroupWifi)
            {
                _currentNetworkSecurity.WifiAccessPointRuleGroupCollection.Remove(ruleGroupWifi);
            }
            else if (group is NetworkFirewallRuleCollection ruleGroupFirewall)
            {
                _currentNetworkSecurity.NetworkFirewallRuleGroupCollection.Remove(ruleGroupFirewall);
            }
            Logger.Instance.LogUserMessage(string.Format(Messages.GetString("__ruleGroup_deletion_completed__"), group.Name), eMessageSeverity.INFORMATION);

            // Reassigning Object reruns the whole load: it checks the default groups, resets to
            // the general panel and rebuilds the tree.
            Object = _currentNetworkSecurity;
        }

        private void MenuItemRemoveGroups_Click(object sender, EventArgs e)
        {
            // The confirmation is asked before checking the selection, so confirming on a non-root
            // node does nothing.
            if (MessageBoxes.ShowQuestionOKCancel(this, "__g_all_groups_delete_confirmation__") != DialogResult.OK)
            {
                return;
            }

            IGroupCollection groups = null;
            if (_NetworkSecurityComponentsTreeview.SelectedNode == _networkFirewallNode)
            {
                groups = _currentNetworkSecurity.NetworkFirewallRuleGroupCollection;
            }
            else if (_NetworkSecurityComponentsTreeview.SelectedNode == _wifiAccessPointNode)
            {
                groups = _currentNetworkSecurity.WifiAccessPointRuleGroupCollection;
            }

            if (groups != null)
            {
                groups.DeleteAllGroups();

                Logger.Instance.LogUserMessage(string.Format(Messages.GetString("__ruleGroup_delete_all_completed__"), _NetworkSecurityComponentsTreeview.SelectedNode.Text), eMessageSeverity.INFORMATION);

                // Reloading runs CheckDefaultGroups, so if no default group remains after
                // DeleteAllGroups it is re-inserted and an error is logged.
                Object = _currentNetworkSecurity;
            }
        }

        private void MenuItemCopy_Click(object sender, EventArgs e)
        {
            TreeNode node = _NetworkSecurityComponentsTreeview.SelectedNode;
            if (node == null || node.Tag == null)
            {
                return;
            }

            // Keeps a reference, not a copy; the copy itself is made by GPOController.CopyGroup
            // when pasting.
            _copiedRuleGroup = node.Tag as IGroup;
        }

        private void MenuItemPaste_Click(object sender, EventArgs e)
        {
            TreeNode node = _NetworkSecurityComponentsTreeview.SelectedNode;
            if (node == null || _copiedRuleGroup == null)
            {
                return;
            }

            // Only firewall and Wi‑Fi groups can be pasted; another type logs an error and stays
            // copied.
            if (!(_copiedRuleGroup is WifiAccessPointRuleCollection) && !(_copiedRuleGroup is NetworkFirewallRuleCollection))
            {
                Logger.Instance.LogUserMessage(Messages.GetString("__g_group_copy_paste_invalid__"), eMessageSeverity.ERROR);
                return;
            }

            GPOController gpoController = ControllerFactory.GetInstance<GPOController>();
            GpoRulePanel gpoRulePanel = _currentPanel as GpoRulePanel;

            // The first selected rule of the visible rule panel, if any, is passed to CopyGroup;
            // the value is null when the panel is not a GpoRulePanel.
            Rule rule = gpoRulePanel?.SelectedRules.FirstOrDefault();
            IGroup group = null;
            // A paste lands only on the root of the same type; pasting a firewall group onto the
            // Wi‑Fi root leaves group null and logs a warning.
            if (_copiedRuleGroup is NetworkFirewallRuleCollection && node == _networkFirewallNode)
            {
                group = gpoController.CopyGroup(_copiedRuleGroup, _currentNetworkSecurity.NetworkFirewallRuleGroupCollection, rule);
            }
            else if (_copiedRuleGroup is WifiAccessPointRuleCollection && node == _wifiAccessPointNode)
            {
                group = gpoController.CopyGroup(_copiedRuleGroup, _currentNetworkSecurity.WifiAccessPointRuleGroupCollection, rule);
            }
            if (group != null)
            {
                Logger.Instance.LogUserMessage(Messages.FormatString("__g_group_copy_paste_success__", _copiedRuleGroup.Name), eMessageSeverity.INFORMATION);
            }
            else
            {
                Logger.Instance.LogUserMessage(Messages.FormatString("__g_group_copy_paste_error__", _copiedRuleGroup.Name), eMessageSeverity.WARNING);
            }

            UpdateGroups();
            _copiedRuleGroup = null;

            // After a successful paste, the rule panel's selection becomes the new group's rules.
            if (gpoRulePanel != null && group != null)
            {
                gpoRulePanel.SelectedRules = group.RuleCollection.Rules;
            }
        }

        /// <summary>
        /// Called through the policy's NotifyCurrentPanel. Only ThorState on the general settings
        /// and AllowWifi on the Wi‑Fi settings (exact names, ordinal comparison) trigger a refresh.
        /// Both redraw the group nodes and reload the general panel so IsBrowsableattrib is
        /// evaluated again.
        /// </summary>
        private void FirewallSettings_changed(object sender, MemberChangedEventArgs e)
        {
            if ((sender is GeneralNetworkActivityProtectionSettings) && (e != null) && string.Compare(e.PropertyName, "ThorState", StringComparison.Ordinal) == 0)
            {
                UpdateGroups();
                generalSettingsPanel.Object = _currentNetworkSecurity;
            }

            if ((sender is WifiEncryptionSettings) && (e != null) && string.Compare(e.PropertyName, "AllowWifi", StringComparison.Ordinal) == 0)
            {
                UpdateGroups();
                generalSettingsPanel.Object = _currentNetworkSecurity;
            }
        }

        /// <summary>
        /// The explicit interface member routes the host's Show call to the control's own Show.
        /// </summary>
        void IBrowsableListView.Show()
        {
            base.Show();
        }

        #region Component Designer Definitions

        /// <summary>
        /// Disposes the designer container, which owns the image list created with it, before the
        /// base disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                    this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the left tree inside a bordered group box, a splitter, and a right pane holding
        /// the three stacked child panels. It also wires the tree and menu events. Its English
        /// texts are replaced afterwards by DalsavioLoadComponent.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.RemovableDeviceGroupBoxContainer = new DalsaVio._Controls.GroupBoxContainer();
            this.NetworkSecurityGroupBox = new DalsaVio._Controls.GroupBox();
            this._NetworkSecurityComponentsTreeview = new DalsaVio._Controls.TreeViewEx();
            this._CategoriesImageList = new System.Windows.Forms.ImageList(this.components);
            this.TreeviewDetailsSplittter = new DalsaVio._Controls.SplitterEx();
            this.RemovableDeviceConfigurationPanel = new System.Windows.Forms.Panel();
            this.wifiAccessPointRulePanel = new WifiAccessPointRulePanel();
            this.networkSecurityRulePanel = new NetworkSecurityRulePanel();
            this.generalSettingsPanel = new DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel.GeneralSettingPanel();
            this.contextMenuGroup = new System.Windows.Forms.ContextMenu();
            this.menuItemAddGroup = new System.Windows.Forms.MenuItem();
            this.menuItemPasteAllGroups = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItemRemoveGroups = new System.Windows.Forms.MenuItem();
            this.contextMenuSingleGroup = new System.Windows.Forms.ContextMenu();
            this.menuItemCopy = new System.Windows.Forms.MenuItem();
            this.menuItemRenameGroup = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItemEnable = new System.Windows.Forms.MenuItem();
            this.menuItemDisable = new System.Windows.Forms.MenuItem();
            this.menuItemDeleteGroup = new System.Windows.Forms.MenuItem();
            this.skControlBorder1 = new DalsaVio._Controls.SKControlBorder();
            this.RemovableDeviceGroupBoxContainer.SuspendLayout();
            this.NetworkSecurityGroupBox.SuspendLayout();
            this.RemovableDeviceConfigurationPanel.SuspendLayout();
            this.skControlBorder1.SuspendLayout();
            this.SuspendLayout();
            // 
            // RemovableDeviceGroupBoxContainer
            // 
            this.RemovableDeviceGroupBoxContainer.Controls.Add(this.NetworkSecurityGroupBox);
            this.RemovableDeviceGroupBoxContainer.Dock = System.Windows.Forms.DockStyle.Left;
            this.RemovableDeviceGroupBoxContainer.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.NetworkSecurityGroupBox});
            this.RemovableDeviceGroupBoxContainer.Location = new System.Drawing.Point(0, 0);
            this.RemovableDeviceGroupBoxContainer.Name = "RemovableDeviceGroupBoxContainer";
            this.RemovableDeviceGroupBoxContainer.Size = new System.Drawing.Size(222, 507);
            this.RemovableDeviceGroupBoxContainer.TabIndex = 0;
            // 
            // NetworkSecurityGroupBox
            // 
            this.NetworkSecurityGroupBox.Controls.Add(this.skControlBorder1);
            this.NetworkSecurityGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.NetworkSecurityGroupBox.Image = DalsaVio._Resources.Shared.generic_network_network_large;
            this.NetworkSecurityGroupBox.Label = "NetworkSecurity";
            this.NetworkSecurityGroupBox.Location = new System.Drawing.Point(0, 0);
            this.NetworkSecurityGroupBox.Name = "NetworkSecurityGroupBox";
            this.NetworkSecurityGroupBox.Padding = new System.Windows.Forms.Padding(0, 28, 0, 0);
            this.NetworkSecurityGroupBox.Size = new System.Drawing.Size(222, 507);
            this.NetworkSecurityGroupBox.TabIndex = 1;
            // 
            // _NetworkSecurityComponentsTreeview
            // 
            this._NetworkSecurityComponentsTreeview.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._NetworkSecurityComponentsTreeview.CustomNodeEditLabelEnabled = false;
            this._NetworkSecurityComponentsTreeview.Dock = System.Windows.Forms.DockStyle.Fill;
            this._NetworkSecurityComponentsTreeview.HideSelection = false;
            this._NetworkSecurityComponentsTreeview.ImageIndex = 0;
            this._NetworkSecurityComponentsTreeview.ImageList = this._CategoriesImageList;
            this._NetworkSecurityComponentsTreeview.ItemHeight = 18;
            this._NetworkSecurityComponentsTreeview.LabelEdit = true;
            this._NetworkSecurityComponentsTreeview.Location = new System.Drawing.Point(1, 1);
            this._NetworkSecurityComponentsTreeview.Name = "_NetworkSecurityComponentsTreeview";
            this._NetworkSecurityComponentsTreeview.PathSeparator = " / ";
            this._NetworkSecurityComponentsTreeview.SelectedImageIndex = 0;
            this._NetworkSecurityComponentsTreeview.ShowLines = false;
            this._NetworkSecurityComponentsTreeview.Size = new System.Drawing.Size(220, 477);
            this._NetworkSecurityComponentsTreeview.TabIndex = 0;
            this._NetworkSecurityComponentsTreeview.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.GpoGroupsTreeview_BeforeLabelEdit);
            this._NetworkSecurityComponentsTreeview.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.CategoriesTreeview_AfterLabelEdit);
            this._NetworkSecurityComponentsTreeview.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.CategoriesTreeview_AfterSelect);
            this._NetworkSecurityComponentsTreeview.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.NetworkSecurityComponentsTreeview_NodeMouseClick);
            this._NetworkSecurityComponentsTreeview.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NetworkSecurityComponentsTreeview_KeyDown);
            // 
            // _CategoriesImageList
            // 
            this._CategoriesImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this._CategoriesImageList.ImageSize = new System.Drawing.Size(16, 16);
            this._CategoriesImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // TreeviewDetailsSplittter
            // 
            this.TreeviewDetailsSplittter.Location = new System.Drawing.Point(222, 0);
            this.TreeviewDetailsSplittter.MinExtra = 0;
            this.TreeviewDetailsSplittter.MinSize = 0;
            this.TreeviewDetailsSplittter.Name = "TreeviewDetailsSplittter";
            this.TreeviewDetailsSplittter.Size = new System.Drawing.Size(5, 507);
            this.TreeviewDetailsSplittter.TabIndex = 1;
            this.TreeviewDetailsSplittter.TabStop = false;
            // 
            // RemovableDeviceConfigurationPanel
            // 
            this.RemovableDeviceConfigurationPanel.Controls.Add(this.wifiAccessPointRulePanel);
            this.RemovableDeviceConfigurationPanel.Controls.Add(this.networkSecurityRulePanel);
            this.RemovableDeviceConfigurationPanel.Controls.Add(this.generalSettingsPanel);
            this.RemovableDeviceConfigurationPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RemovableDeviceConfigurationPanel.Location = new System.Drawing.Point(227, 0);
            this.RemovableDeviceConfigurationPanel.Name = "RemovableDeviceConfigurationPanel";
            this.RemovableDeviceConfigurationPanel.Size = new System.Drawing.Size(649, 507);
            this.RemovableDeviceConfigurationPanel.TabIndex = 2;
            // 
            // wifiAccessPointRulePanel
            // 
            this.wifiAccessPointRulePanel.CanBrowseItem = null;
            this.wifiAccessPointRulePanel.CurrentRuleCollection = null;
            this.wifiAccessPointRulePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wifiAccessPointRulePanel.ImageName = "";
            this.wifiAccessPointRulePanel.LoadingRank = 3;
            this.wifiAccessPointRulePanel.Location = new System.Drawing.Point(0, 0);
            this.wifiAccessPointRulePanel.Module = ((long)(0));
            this.wifiAccessPointRulePanel.Name = "wifiAccessPointRulePanel";
            this.wifiAccessPointRulePanel.Object = null;
            this.wifiAccessPointRulePanel.Size = new System.Drawing.Size(649, 507);
            this.wifiAccessPointRulePanel.TabIndex = 3;
            this.wifiAccessPointRulePanel.ToolBarExButtonChangeStateToWarningVisible = false;
            this.wifiAccessPointRulePanel.ToolBarExButtonChangeStateVisible = true;
            this.wifiAccessPointRulePanel.UserMode = DalsaVio.VelraBex.Interfaces.EUserMode.UserParameter;
            // 
            // networkSecurityRulePanel
            // 
            this.networkSecurityRulePanel.CanBrowseItem = null;
            this.networkSecurityRulePanel.CurrentRuleCollection = null;
            this.networkSecurityRulePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.networkSecurityRulePanel.ImageName = "";
            this.networkSecurityRulePanel.LoadingRank = 1;
            this.networkSecurityRulePanel.Location = new System.Drawing.Point(0, 0);
            this.networkSecurityRulePanel.Module = ((long)(0));
            this.networkSecurityRulePanel.Name = "networkSecurityRulePanel";
            this.networkSecurityRulePanel.Object = null;
            this.networkSecurityRulePanel.Size = new System.Drawing.Size(649, 507);
            this.networkSecurityRulePanel.TabIndex = 2;
            this.networkSecurityRulePanel.ToolBarExButtonChangeStateToWarningVisible = false;
            this.networkSecurityRulePanel.ToolBarExButtonChangeStateVisible = true;
            this.networkSecurityRulePanel.UserMode = DalsaVio.VelraBex.Interfaces.EUserMode.UserParameter;
            // 
            // generalSettingsPanel
            // 
            this.generalSettingsPanel.CanBrowseItem = null;
            this.generalSettingsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.generalSettingsPanel.Location = new System.Drawing.Point(0, 0);
            this.generalSettingsPanel.Module = ((long)(-1));
            this.generalSettingsPanel.Name = "generalSettingsPanel";
            this.generalSettingsPanel.Size = new System.Drawing.Size(649, 507);
            this.generalSettingsPanel.TabIndex = 1;
            // 
            // contextMenuGroup
            // 
            this.contextMenuGroup.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemAddGroup,
            this.menuItemPasteAllGroups,
            this.menuItem1,
            this.menuItemRemoveGroups});
            // 
            // menuItemAddGroup
            // 
            this.menuItemAddGroup.Index = 0;
            this.menuItemAddGroup.Text = "Add Group";
            this.menuItemAddGroup.Click += new System.EventHandler(this.MenuItemAddGroup_Click);
            // 
            // menuItemPasteAllGroups
            // 
            this.menuItemPasteAllGroups.Index = 1;
            this.menuItemPasteAllGroups.Text = "Paste Group";
            this.menuItemPasteAllGroups.Click += new System.EventHandler(this.MenuItemPaste_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 2;
            this.menuItem1.Text = "-";
            // 
            // menuItemRemoveGroups
            // 
            this.menuItemRemoveGroups.Index = 3;
            this.menuItemRemoveGroups.Text = "Delete Group";
            this.menuItemRemoveGroups.Click += new System.EventHandler(this.MenuItemRemoveGroups_Click);
            // 
            // contextMenuSingleGroup
            // 
            this.contextMenuSingleGroup.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCopy,
            this.menuItemRenameGroup,
            this.menuItem2,
            this.menuItemEnable,
            this.menuItemDisable,
            this.menuItemDeleteGroup});
            this.contextMenuSingleGroup.Popup += new System.EventHandler(this.ContextMenuSingleGroup_Popup);
            // 
            // menuItemCopy
            // 
            this.menuItemCopy.Index = 0;
            this.menuItemCopy.Text = "Copy";
            this.menuItemCopy.Click += new System.EventHandler(this.MenuItemCopy_Click);
            // 
            // menuItemRenameGroup
            // 
            this.menuItemRenameGroup.Index = 1;
            this.menuItemRenameGroup.Text = "Rename Group";
            this.menuItemRenameGroup.Click += new System.EventHandler(this.MenuItemRenameGroup_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 2;
            this.menuItem2.Text = "-";
            // 
            // menuItemEnable
            // 
            this.menuItemEnable.Index = 3;
            this.menuItemEnable.Text = "Enable";
            this.menuItemEnable.Click += new System.EventHandler(this.MenuItemEnable_Click);
            // 
            // menuItemDisable
            // 
            this.menuItemDisable.Index = 4;
            this.menuItemDisable.Text = "Disable";
            this.menuItemDisable.Visible = false;
            this.menuItemDisable.Click += new System.EventHandler(this.MenuItemDisable_Click);
            // 
            // menuItemDeleteGroup
            // 
            this.menuItemDeleteGroup.Index = 5;
            this.menuItemDeleteGroup.Text = "Delete Group";
            this.menuItemDeleteGroup.Click += new System.EventHandler(this.MenuItemDeleteGroup_Click);
            // 
            // skControlBorder1
            // 
            this.skControlBorder1.Controls.Add(this._NetworkSecurityComponentsTreeview);
            this.skControlBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.skControlBorder1.Location = new System.Drawing.Point(0, 28);
            this.skControlBorder1.Name = "skControlBorder1";
            this.skControlBorder1.Padding = new System.Windows.Forms.Padding(1);
            this.skControlBorder1.Size = new System.Drawing.Size(222, 479);
            this.skControlBorder1.TabIndex = 1;
            // 
            // NetworkSecurityMainPanel
            // 
            this.Controls.Add(this.RemovableDeviceConfigurationPanel);
            this.Controls.Add(this.TreeviewDetailsSplittter);
            this.Controls.Add(this.RemovableDeviceGroupBoxContainer);
            this.Name = "NetworkSecurityMainPanel";
            this.Size = new System.Drawing.Size(876, 507);
            this.RemovableDeviceGroupBoxContainer.ResumeLayout(false);
            this.NetworkSecurityGroupBox.ResumeLayout(false);
            this.RemovableDeviceConfigurationPanel.ResumeLayout(false);
            this.skControlBorder1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Designer members

        /// <summary>
        /// These three panels share the right pane, each docked Fill; only one is visible at a
        /// time, chosen by CategoriesTreeview_AfterSelect or the Object setter.
        /// </summary>
        private GeneralSettingPanel generalSettingsPanel;
        private NetworkSecurityRulePanel networkSecurityRulePanel;
		private WifiAccessPointRulePanel wifiAccessPointRulePanel;
		private System.ComponentModel.IContainer components;
        private GroupBoxContainer RemovableDeviceGroupBoxContainer;
        private DalsaVio._Controls.GroupBox NetworkSecurityGroupBox;
        private SplitterEx TreeviewDetailsSplittter;
        private System.Windows.Forms.Panel RemovableDeviceConfigurationPanel;
        private TreeViewEx _NetworkSecurityComponentsTreeview;
		private System.Windows.Forms.ImageList _CategoriesImageList;
        private System.Windows.Forms.ContextMenu contextMenuGroup;
        private System.Windows.Forms.MenuItem menuItemAddGroup;
        private System.Windows.Forms.MenuItem menuItemRemoveGroups;
        private System.Windows.Forms.ContextMenu contextMenuSingleGroup;
        private System.Windows.Forms.MenuItem menuItemRenameGroup;
        private System.Windows.Forms.MenuItem menuItemDeleteGroup;
        private System.Windows.Forms.MenuItem menuItemEnable;
        private System.Windows.Forms.MenuItem menuItemDisable;
        private System.Windows.Forms.MenuItem menuItemCopy;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItemPasteAllGroups;
        private System.Windows.Forms.MenuItem menuItem2;
        private SKControlBorder skControlBorder1;
        #endregion
    }
}
