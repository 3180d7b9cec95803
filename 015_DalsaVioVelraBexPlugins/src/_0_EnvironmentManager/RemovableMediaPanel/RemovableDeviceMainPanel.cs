/*
 * Edits a removable device policy through a tree on the left and one of two settings panels on the
 * right. Setting Object stores the SKRemovableDevice, subscribes to its activation changes, shows
 * the general settings panel, makes sure a default group exists and rebuilds the tree. Group
 * commands (add, copy and paste, rename, enable or disable, delete, delete all) change the
 * policy's group collection and then rebuild the tree, either with UpdateGroups or by assigning
 * Object again. Context menus, renaming and keyboard shortcuts depend on DBState being CheckedOut,
 * and group nodes can only be selected while ActivateGroups is Enabled. Module, Locked and
 * CanBrowseItem are written to both child panels but read from whichever panel is current.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.BasePanels;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.RuleUtilities;
using DalsaVio.VelraBex.Types.SecurityPolicy;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel
{
   /// <summary>
   /// Device control view panel
   /// </summary>
   public partial class RemovableDeviceMainPanel : SkyUserControl, IBrowsableListView, IObjectBrowsable
   {
      // index of icons in imagelist
      private const int GeneralSettingImageIndex  = 0; // "General setting" tree view item icon
      /// <summary>
      /// These indices follow the order in which DalsavioLoadComponent adds images to the image
      /// list: index 0 is the first image added, index 1 the second.
      /// </summary>
      private const int GroupImageIndex           = 1; // "Group" tree view item icon

      // treeview nodes
      private readonly TreeNode _generalSettingNode;
      /// <summary>
      /// Parent of one child node per group. UpdateGroups clears and refills its children on every
      /// rebuild.
      /// </summary>
      private readonly TreeNode _groupSettingsNode;

      /// <summary>
      /// Copy buffer filled by the Copy menu item or Ctrl+C. A paste through the menu clears it,
      /// except when the buffered group is not a DeviceGroupConfiguration, which only logs a
      /// warning.
      /// </summary>
      private IGroup _copiedRuleGroup;

      /// <summary>
      /// Current panel displayed
      /// </summary>
      private IBrowsableListView _currentPanel;

      /// <summary>
      /// Currently edited removable device policy
      /// </summary>
      private SKRemovableDevice _currentDeviceGpo;

      /// <summary>
      /// Panel module
      /// </summary>
      [Browsable(false)]
      public long Module
      {
         // The getter reads only the panel that is currently shown. The setter writes both panels,
         // so switching panels later keeps the value consistent.
         get { return _currentPanel.Module; }
         set
         {
            this.generalSettingPanel.Module = value;
            this.groupEditPanel.Module = value;
         }
      }

      /// <summary>
      /// Panel object value
      /// </summary>
      [Browsable(false)]
      public object Object
      {
         set
         {
            _currentDeviceGpo = value as SKRemovableDevice;
            // A value of another type leaves the field null and returns before the child panels or
            // the tree are touched.
            if (_currentDeviceGpo == null)
            {
               return;
            }

            generalSettingPanel.IsBrowsableAttrib        = IsBrowsable;
            // Activation changes on the policy call back into ActivateGroups_ChangeState, which
            // rebuilds the view.
            _currentDeviceGpo.NotifyCurrentPanel         = ActivateGroups_ChangeState;

            // Every assignment to Object returns to the general settings panel. The delete, enable
            // and delete-all handlers assign Object again to refresh the whole view.
            _currentPanel                                = generalSettingPanel;
            generalSettingPanel.Show();
            groupEditPanel.Hide();

            //setting must be set before pers affectation
            generalSettingPanel.Object                   = value;
            // The group panel drops any group it showed before, since that group may belong to a
            // previous policy.
            groupEditPanel.Object                        = null;

            // CheckDefaultGroups runs before UpdateGroups so that an inserted default group
            // appears in the rebuilt tree.
            CheckDefaultGroups();
            UpdateGroups();
         }
      }

      /// <summary>
      /// Panel locking state
      /// </summary>
      [Browsable(false)]
      public bool Locked
      {
         // Same pattern as Module: the getter reads the current panel and the setter writes both
         // panels.
         get { return _currentPanel.Locked; }
         set
         {
            generalSettingPanel.Locked = value;
            groupEditPanel.Locked = value;
         }
      }

      /// <summary>
      /// Property browsablity handler
      /// </summary>
      [Browsable(false)]
      public BrowsableAttributeHandler CanBrowseItem
      {
         get { return _currentPanel.CanBrowseItem; }
         set
         {
            generalSettingPanel.CanBrowseItem = value;
            groupEditPanel.CanBrowseItem = value;
         }
      }

      public RemovableDeviceMainPanel()
      {
         InitializeComponent();
         // DalsavioLoadComponent fills the image list before the root nodes below are created.
         DalsavioLoadComponent();

         // Nodes.Add(key, text, image, selectedImage): the second argument is the text shown.
         // UpdateGroups later restores the selection starting from Nodes[0], which is this node.
         _generalSettingNode = _GpoGroupsTreeview.Nodes.Add(
            Messages.GetString("__g_label_general_settings_protection", true),
            Messages.GetString("__g_desc_generalsettings__", true),
            GeneralSettingImageIndex, GeneralSettingImageIndex);

         _groupSettingsNode = _GpoGroupsTreeview.Nodes.Add(
            Messages.GetString("__g_desc_rmediafirewall__", true),
            Messages.GetString("__g_desc_rmediafirewall__", true),
            GeneralSettingImageIndex, GeneralSettingImageIndex);

         _groupSettingsNode.ContextMenu = contextMenuGroup;

         // Gives the getters of Module, Locked and CanBrowseItem a panel to read before any Object
         // is assigned.
         _currentPanel = generalSettingPanel;
      }

      private void DalsavioLoadComponent()
      {
         this.BackColor                                 = Color.Transparent;

         menuItemCopy.Text                              = Messages.GetString("__g_m_copygroup__", true);
         menuItemRenameGroup.Text                       = Messages.GetString("__g_m_rename__", true);
         menuItemAddGroup.Text                          = Messages.GetString("__g_m_addgroup__", true);
         menuItemDeleteGroup.Text                       = Messages.GetString("__g_m_deletegroup__", true);
         menuItemPasteAllGroups.Text                    = Messages.GetString("__g_m_pastegroup__", true);
         menuItemRemoveAllGroups.Text                   = Messages.GetString("__g_m_removeallgroup__", true);
         RemovableDeviceGroupBox.Label                  = Messages.GetString("__g_gpo_tab_DeviceControl__", true);

         // Global menu
         menuItemEnable.Text                            = Messages.GetString("__g_m_enable__", true);
         menuItemDisable.Text                           = Messages.GetString("__g_m_disable__", true);

         // The order of these calls fixes the image indices 0, 1 and 2.
         _CategoriesImageList.Images.Add(Shared.generic_action_settings);
         _CategoriesImageList.Images.Add(Shared.generic_data_folder);
         _CategoriesImageList.Images.Add(Shared.device_device);

         // This overrides the designer's false. Together with NodeGetEditLabel it makes a rename
         // start from the bare group name instead of the displayed text that carries the disabled
         // suffix.
         _GpoGroupsTreeview.CustomNodeEditLabelEnabled  = true;
         _GpoGroupsTreeview.NodeGetEditLabel            += GpoGroupsTreeview_NodeGetEditLabel;
      }

      // Treeview edit label without state suffix
      private void GpoGroupsTreeview_NodeGetEditLabel(object sender, TreeViewEx.NodeGetEditLabelEventArgs e)
      {
         // Nodes that are not groups keep the tree's default edit label.
         IGroup nodeGroup = e.Node.Tag as IGroup;
         if (nodeGroup != null)
         {
            e.Label = nodeGroup.Name;
         }
      }


      /// <summary>
      /// Part of "level" objects tree that should be found and selected.
      /// For device control it could be:
      /// RD, DeviceControl, DeviceGroupConfiguration
      /// </summary>
      /// <param name="objects"></param>
      /// <param name="level"></param>
      /// <param name="rid"></param>
      public void SearchByObject(Collection<object> objects, int level, long rid)
      {
         // level arrives as a count and becomes an index. For example, with three objects and
         // level 3, objects[2] is examined. If it is a group collection, level drops to 1 and
         // objects[1] must be the DeviceGroupConfiguration.
         level--;

         object o = objects[level];

         if (o is GeneralDeviceSettings)
         {
            _currentPanel = generalSettingPanel;
            generalSettingPanel.Show();
            _GpoGroupsTreeview.SelectedNode = _generalSettingNode;
         }

         if (o is IGroupCollection)
         {
            level--;
            var deviceConfig = objects[level] as DeviceGroupConfiguration;

            if (deviceConfig != null)
            {
               foreach (TreeNode node in _groupSettingsNode.Nodes)
               {
                  var deviceGroup = node.Tag as DeviceGroupConfiguration;
                  if (deviceGroup != null && deviceGroup.Guid == deviceConfig.Guid)
                  {
                     // AfterSelect is called directly to switch panels, then the node is selected.
                     // Both steps still check that ActivateGroups is Enabled.
                     DeviceSettingCategoriesTreeview_AfterSelect(this, new TreeViewEventArgs(node));
                     _GpoGroupsTreeview.SelectedNode = node;
                     break;
                  }
               }
            }
         }

         // The current panel receives the already reduced level, one or two less than the value
         // passed in.
         var sp = _currentPanel as IObjectBrowsable;
         if (sp != null)
         {
            sp.SearchByObject(objects, level, rid);
         }
      }

      private void CheckRuleGroupCollection<TGroup>(IGroupCollection groupCollection, string errorMessageKey)
         where TGroup : IGroup, new()
      {
         // At least one group named DefaultGroupName must exist. If none does, a new group with
         // that name is inserted at index 0 and a warning is logged.
         var foundDefault = groupCollection.Any(g => g.Name == groupCollection.DefaultGroupName);
         if (!foundDefault)
         {
            TGroup defaultNewGroup = new TGroup
            {
               Name = groupCollection.DefaultGroupName
            };
            groupCollection.Insert(0, defaultNewGroup);
            Logger.Instance.LogUserMessage(
               Messages.GetString(errorMessageKey, true),
               eMessageSeverity.MSG_WARNING);
         }
      }

      private void CheckDefaultGroups()
      {
         CheckRuleGroupCollection<DeviceGroupConfiguration>(_currentDeviceGpo.GroupConfigurationCollection,
            "__Missing_Devicegroup_Error__");
      }

      /// <summary>
      /// Updates tree view
      /// </summary>
      private void UpdateGroups()
      {
         List<string> oldTreeviewPath = _GpoGroupsTreeview.GetSelectedNodeFullPath();

         _GpoGroupsTreeview.SelectedNode = null;
         _groupSettingsNode.Nodes.Clear();
         _groupSettingsNode.ContextMenu = _currentDeviceGpo.DBState == EDBState.CheckedOut ? contextMenuGroup : null;

         CreateGroupsNodes(_currentDeviceGpo.GroupConfigurationCollection, _groupSettingsNode);

         _GpoGroupsTreeview.SelectNodeFromFullPath(oldTreeviewPath, _GpoGroupsTreeview.Nodes[0]);
      }

      private void CreateGroupsNodes(IGroupCollection groupCollection, TreeNode baseNode)
      {
         // Ranks are fixed before enumeration, so the nodes follow the collection order. Each
         // node's key is the group Guid string.
         groupCollection.EnsureRanksAreValid();
         foreach (IGroup group in groupCollection)
         {
            TreeNode node = baseNode.Nodes.Add(group.Guid.ToString(),
               GetGroupNodeDisplayText(group), GroupImageIndex, GroupImageIndex);

            SetNodeStyle(node, _currentDeviceGpo.DeviceSettingsEncryption.ActivateGroups, group);

            // Node item store group template
            node.Tag = group;

            if (_currentDeviceGpo.DBState == EDBState.CheckedOut)
            {
               // single group right-click contextual menu
               node.ContextMenu = contextMenuSingleGroup;
            }

            // Expand is called inside the loop, so an empty collection leaves the parent node
            // collapsed.
            baseNode.Expand();
         }
      }

      private void SetNodeStyle(TreeNode node, eEnabledDisabled globalState, IGroup group)
      {
         // state is null for anything that is not a DeviceGroupConfiguration, giving normal text
         // and no italics. When groups are globally disabled every group turns gray and gets a
         // tooltip; otherwise only individually disabled groups turn gray.
         var state = (group as DeviceGroupConfiguration)?.EffectiveState;

         node.ForeColor = globalState == eEnabledDisabled.Disabled ? Colors.GrayText :
            state == EEnableState.Disabled ? Colors.GrayText : Colors.ControlText;
         // A new italic Font is created for each disabled node.
         node.NodeFont = state == EEnableState.Disabled ? new Font(node.TreeView.Font, FontStyle.Italic) : null;

         node.ToolTipText = globalState == eEnabledDisabled.Disabled ?
            Messages.GetString("__g_desc_device_groups_tooltip_disabled__", true) : "";
      }

      /// <summary>
      /// Gets the node displayed text
      /// </summary>
      /// <param name="group">node IGroup object</param>
      private string GetGroupNodeDisplayText(IGroup group)
      {
         var groupState = (group as DeviceGroupConfiguration).EffectiveState;
         // Any state other than Enabled adds a localized suffix. For example, a disabled group
         // "USB" shows as "USB (<localized disabled>)", and NodeGetEditLabel strips it again for
         // editing.
         return groupState != EEnableState.Enabled ?
            $"{group.Name} ({Messages.GetString("__enum_disabled__", true)})"
            : group.Name;
      }


      /// <summary>
      /// Determine if user can change selected node (only general is available for disabled deviceControl)
      /// </summary>
      /// <param name="sender">Event emitter</param>
      /// <param name="e">Event argument</param>
      private void DeviceSettingCategoriesTreeview_BeforeSelect(object sender, TreeViewCancelEventArgs e)
      {
         // The general node is always selectable. Every other node is blocked while groups are
         // globally disabled.
         if (e.Node != _generalSettingNode)
         {
            e.Cancel = _currentDeviceGpo.DeviceSettingsEncryption.ActivateGroups == eEnabledDisabled.Disabled;
         }
      }

      /// <summary>
      /// Manage tree view selecion change
      /// </summary>
      /// <param name="sender">Event sender</param>
      /// <param name="e">Event arguments</param>
      private void DeviceSettingCategoriesTreeview_AfterSelect(object sender, TreeViewEventArgs e)
      {
         var node = e.Node;
         var deviceStateConfig = _currentDeviceGpo.DeviceSettingsEncryption.ActivateGroups;

         // The group root has no panel of its own and shows general settings. When groups are
         // disabled BeforeSelect already blocks it.
         if (node == _generalSettingNode || (node == _groupSettingsNode && deviceStateConfig == eEnabledDisabled.Enabled))
         {
            _currentPanel = generalSettingPanel;
            generalSettingPanel.Show();
            groupEditPanel.Hide();
            return;
         }

         // FullPath uses the " / " separator, so the label reads root text, then " / ", then the
         // group's display text.
         if (deviceStateConfig == eEnabledDisabled.Enabled && node.Tag is DeviceGroupConfiguration)
         {
            // defines label
            groupEditPanel.PanelLabel = e.Node.FullPath;

            // Group
            groupEditPanel.Object = node.Tag;
            _currentPanel = groupEditPanel;
            groupEditPanel.Show();
            generalSettingPanel.Hide();
         }
      }

      /// <summary>
      /// Add group button click
      /// </summary>
      /// <param name="sender">Event sender</param>
      /// <param name="e">Event arguments</param>
      private void MenuItemAddGroup_Click(object sender, EventArgs e)
      {
         if (_currentDeviceGpo != null)
         {
            _currentDeviceGpo.AddGroup();
            // The rebuild restores the previous selection by path.
            UpdateGroups();
         }
      }

      /// <summary>
      /// Paste the copied group in the node configurations.
      /// </summary>
      /// <param name="sender">Event sender</param>
      /// <param name="e">Event arguments</param>
      private void MenuItemPasteAllGroups_Click(object sender, EventArgs e)
      {
         // Paste needs a selected node and a filled buffer; otherwise it does nothing.
         if (_GpoGroupsTreeview.SelectedNode == null || _copiedRuleGroup == null)
         {
            return;
         }

         var controller = ControllerFactory.GetInstance<GPOController>();
         IGroup newCopiedGroup = null;

         if (_copiedRuleGroup is DeviceGroupConfiguration)
         {
            // CopyGroup adds the copy to the policy's collection. A null result is reported as an
            // error below.
            newCopiedGroup = controller.CopyGroup(_copiedRuleGroup, _currentDeviceGpo.GroupConfigurationCollection, null);
         }
         else
         {
            Logger.Instance.LogUserMessage(
               Messages.GetString("__g_group_copy_paste_invalid__", true),
               eMessageSeverity.MSG_WARNING);
            return;
         }

         if (newCopiedGroup != null)
         {
            Logger.Instance.LogUserMessage(
               Messages.FormatString("__g_group_copy_paste_success__", _copiedRuleGroup.Name),
               eMessageSeverity.MSG_INFORM);
         }
         else
         {
            Logger.Instance.LogUserMessage(
               Messages.FormatString("__g_group_copy_paste_error__", _copiedRuleGroup.Name),
               eMessageSeverity.MSG_ERROR);
         }

         UpdateGroups();
         // The buffer is cleared whether the copy succeeded or failed.
         _copiedRuleGroup = null;
      }

      /// <summary>
      /// Copy button click handler
      /// </summary>
      /// <param name="sender">Event sender</param>
      /// <param name="e">Event arguments</param>
      private void MenuItemCopy_Click(object sender, EventArgs e)
      {
         TreeNode selectedNode = _GpoGroupsTreeview.SelectedNode;

         if (selectedNode == null || selectedNode.Tag == null)
         {
            return;
         }

         // A tag of another group type yields null, which empties the buffer.
         _copiedRuleGroup = selectedNode.Tag as DeviceGroupConfiguration;
      }

      /// <summary>
      /// Rename group menu item click
      /// </summary>
      /// <param name="sender">Event sender</param>
      /// <param name="e">Event arguments</param>
      private void MenuItemRenameGroup_Click(object sender, EventArgs e)
      {
         // BeginEdit raises BeforeLabelEdit, which refuses the default group and policies that are
         // not checked out.
         _GpoGroupsTreeview.SelectedNode.BeginEdit();
      }

      /// <summary>
      /// Delete group button click
      /// </summary>
      /// <param name="sender">Event sender</param>
      /// <param name="e">Event arguments</param>
      private void MenuItemDeleteGroup_Click(object sender, EventArgs e)
      {
         TreeNode currentNode = _GpoGroupsTreeview.SelectedNode;
         // A node without a parent is one of the two root nodes, which cannot be deleted.
         if (currentNode == null || currentNode.Parent == null)
         {
            return;
         }

         IGroup currentGroup = currentNode.Tag as IGroup;
         if (currentGroup == null)
         {
            return;
         }

         // Skip if removing default group
         if (currentGroup.Name == currentGroup.ParentCollection.DefaultGroupName)
         {
            return;
         }

         // The selection moves to the parent before removal so the deleted node is no longer the
         // selected one.
         _GpoGroupsTreeview.SelectedNode = currentNode.Parent;
         _currentDeviceGpo.GroupConfigurationCollection.Remove(currentGroup);
         Logger.Instance.LogUserMessage(
            string.Format(Messages.GetString("__ruleGroup_deletion_completed__", true), currentGroup.Name),
            eMessageSeverity.MSG_INFORM);
         // Assigning Object again rebuilds the tree and returns to the general settings panel.
         Object = _currentDeviceGpo;
      }

      /// <summary>
      /// The edit is always cancelled so the tree never keeps the raw typed text. Accepted names
      /// are written to the group and the node text is set from GetGroupNodeDisplayText.
      /// </summary>
      private async void DeviceSettingCategoriesTreeview_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
      {
         // Always cancel default label edit behavior; label is updated asynchronously
         e.CancelEdit = true;

         if (string.IsNullOrWhiteSpace(e.Label))
         {
            return;
         }

         if (_currentDeviceGpo.DBState != EDBState.CheckedOut)
         {
            return;
         }

         if (e.Node == _generalSettingNode)
         {
            return;
         }

         string newName = e.Label.Trim();

         var group = (IGroup)e.Node.Tag;
         if (group == null)
         {
            return;
         }

         if (newName == group.ParentCollection.DefaultGroupName)
         {
            Logger.Instance.LogUserMessage(Messages.GetString("__g_group_cannot_rename_to_default_name__", true), eMessageSeverity.MSG_ERROR);
            return;
         }

         // Check group name already exist
         if (group.ParentCollection.Any(g => string.Compare(newName, g.Name, StringComparison.OrdinalIgnoreCase) == 0))
         {
            return;
         }

         group.Name = newName;

         // Workaround to fix missing Update() of e.Node. The label update is delayed
         e.Node.Name = group.Guid.ToString();
         e.Node.Text = GetGroupNodeDisplayText(group);
         // The right panel's label follows the new path only when the current panel is a
         // GpoRulePanel.
         if (_currentPanel is GpoRulePanel gpo)
         {
            gpo.PanelLabel = e.Node.FullPath;
         }

         // The handler returns to its caller at this await. The tree is rebuilt 50 ms later.
         await Task.Delay(50);
         UpdateGroups();
      }

      private void MenuItemEnable_Click(object sender, EventArgs e)
      {
         MenuItemEnableDisableClick(_GpoGroupsTreeview.SelectedNode, EEnableState.Enabled);
      }

      private void MenuItemDisable_Click(object sender, EventArgs e)
      {
         MenuItemEnableDisableClick(_GpoGroupsTreeview.SelectedNode, EEnableState.Disabled);
      }

      private void MenuItemEnableDisableClick(TreeNode node, EEnableState newState)
      {
         var group = node.Tag as IGroup;

         if (group == null)
         {
            return;
         }

         // Assigning Object already rebuilds the tree, and UpdateGroups then rebuilds it once
         // more.
         group.State = newState;
         Object = _currentDeviceGpo;
         UpdateGroups();
      }

      private void ContextMenuSingleGroup_Popup(object sender, EventArgs e)
      {
         var deviceGroup = _GpoGroupsTreeview.SelectedNode.Tag as DeviceGroupConfiguration;
         if (deviceGroup == null)
         {
            return;
         }

         // isDisabled is true when the group is Enabled, so an enabled group shows Disable and any
         // other state shows Enable.
         bool isDisabled = deviceGroup.EffectiveState == EEnableState.Enabled;
         menuItemDisable.Visible                   = isDisabled;
         menuItemEnable.Visible                    = !isDisabled;

         // The default group can be enabled or disabled but cannot be renamed or deleted.
         bool enableModifyDelete                   = deviceGroup.Name != deviceGroup.ParentCollection.DefaultGroupName;
         menuItemDeleteGroup.Enabled               = enableModifyDelete;
         menuItemRenameGroup.Enabled               = enableModifyDelete;
      }

      private void DeviceSettingCategoriesTreeview_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
      {
         // Clicking a node, with either button, selects it so the context menu handlers act on the
         // clicked node. Paste is offered only while the buffer holds a group.
         _GpoGroupsTreeview.SelectedNode           = e.Node;
         menuItemPasteAllGroups.Enabled            = _copiedRuleGroup != null;
      }

      private void GpoGroupsTreeview_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
      {
         // Editing is allowed only for group nodes in a checked-out policy, and never for the
         // default group.
         bool allowEdit = _currentDeviceGpo.DBState == EDBState.CheckedOut &&
            e.Node != null && e.Node != _generalSettingNode &&
            e.Node.Tag is IGroup &&
            ((IGroup)e.Node.Tag).Name != ((IGroup)e.Node.Tag).ParentCollection.DefaultGroupName;

         e.CancelEdit = !allowEdit;
      }

      /// <summary>
      /// Trap key release event on the tree view.
      /// </summary>
      /// <param name="sender">Event sender</param>
      /// <param name="e">Event arguments</param>
      private void GpoGroupsTreeview_KeyDown(object sender, KeyEventArgs e)
      {
         // Every shortcut is ignored unless the policy is checked out.
         if (_currentDeviceGpo.DBState != EDBState.CheckedOut)
         {
            return;
         }

         if (e.KeyCode == Keys.F2)
         {
            if (_GpoGroupsTreeview.SelectedNode != null)
            {
               _GpoGroupsTreeview.SelectedNode.BeginEdit();
            }

            return;
         }

         if (e.KeyCode == Keys.Delete)
         {
            // Delete reuses the menu handler and all of its guards.
            MenuItemDeleteGroup_Click(sender, new EventArgs());
            return;
         }

         if (e.KeyCode == Keys.V && e.Control)
         {
            if (_copiedRuleGroup != null)
            {
               if (_copiedRuleGroup is DeviceGroupConfiguration)
               {
                  // Selecting the group root satisfies the paste handler's selected-node check.
                  // Other group types are left to that handler, which warns and keeps the buffer.
                  _GpoGroupsTreeview.SelectedNode = _groupSettingsNode;
               }

               MenuItemPasteAllGroups_Click(sender, new EventArgs());
            }

            return;
         }

         if (e.KeyCode == Keys.C && e.Control)
         {
            var copiedGroup = _GpoGroupsTreeview.SelectedNode;
            if (copiedGroup != null && copiedGroup.Tag is IGroup)
            {
               // Unlike the Copy menu item, Ctrl+C stores any IGroup.
               _copiedRuleGroup = copiedGroup.Tag as IGroup;
            }
         }
      }

      /// <summary>
      /// Contextual menu that remove all groups.
      /// </summary>
      /// <param name="sender">Event sender</param>
      /// <param name="e">Event arguments</param>
      private void MenuItemRemoveAllGroups_Click(object sender, EventArgs e)
      {
         // Deletion runs only after OK, and only when the group root node is selected.
         var dialogResult = MessageBoxes.ShowQuestionOKCancel(this, "__g_all_groups_delete_confirmation__");
         if (dialogResult != DialogResult.OK)
         {
            return;
         }

         IGroupCollection ruleCollection = null;

         if(_GpoGroupsTreeview.SelectedNode == _groupSettingsNode)
         {
            ruleCollection = _currentDeviceGpo.GroupConfigurationCollection;
         }

         if (ruleCollection != null)
         {
            ruleCollection.DeleteAllGroups();
            Logger.Instance.LogUserMessage(
               string.Format(Messages.GetString("__ruleGroup_delete_all_completed__", true), _GpoGroupsTreeview.SelectedNode.Text),
               eMessageSeverity.MSG_INFORM);
            // Reassigning Object runs CheckDefaultGroups again, so a default group is inserted if
            // the collection lacks one after the deletion.
            Object = _currentDeviceGpo;
         }
      }

      /// <summary>
      /// Managed pop up display on context menu event
      /// </summary>
      /// <param name="sender">Event sender</param>
      /// <param name="e">Event arguments</param>
      private void ContextMenuGroup_Popup(object sender, EventArgs e)
      {
         // Enabled only with more than one child node. With just the default group, for example,
         // the item is disabled.
         menuItemRemoveAllGroups.Enabled = _groupSettingsNode.Nodes.Count > 1;
      }

      /// <summary>
      /// Activate groups property change handler
      /// </summary>
      /// <param name="sender">Event sender</param>
      /// <param name="e">Event arguments</param>
      private void ActivateGroups_ChangeState(object sender, MemberChangedEventArgs e)
      {
         // Only an ActivateGroups change on EncryptedDeviceSettings triggers a refresh; other
         // senders and properties are ignored.
         var groups = sender as EncryptedDeviceSettings;
         if (groups != null && e != null)
         {
            // When click on Activation combo, flag property is changed.
            // We want to initilalize the view when the activation setting is modified.
            if (e.PropertyName == "ActivateGroups")
            {
               // Go back to general settings when groups are deactivated.
               if (groups.ActivateGroups == eEnabledDisabled.Disabled && _GpoGroupsTreeview.SelectedNode != _generalSettingNode)
               {
                  // Selection moves back to the general node before the rebuild, because group
                  // nodes become unselectable once groups are disabled.
                  _GpoGroupsTreeview.SelectedNode = _generalSettingNode;
               }

               // The general panel reloads the policy so that the change to ActivateGroups is
               // reflected in the fields it shows.
               generalSettingPanel.Object = _currentDeviceGpo;
               UpdateGroups();
            }
         }
      }


      /// <summary>
      /// Event handler for ShowOption
      /// </summary>
      /// <param name="sender">Event sender</param>
      /// <param name="e">Event arguments</param>
      private void IsBrowsable(Object sender, BrowsableAttributeEventArgs e)
      {
         var DeviceGroups = sender as EncryptedDeviceSettings;

         if (e != null && DeviceGroups != null)
         {
            // The settings object decides the browsability of each named property.
            e.Browsable = DeviceGroups.IsBrowsable(DeviceGroups, e.Name);
         }
      }

      void IBrowsableListView.Show()
      {
         // The explicit interface member forwards to the control's own Show.
         base.Show();
      }
   }  //CLASS
}
