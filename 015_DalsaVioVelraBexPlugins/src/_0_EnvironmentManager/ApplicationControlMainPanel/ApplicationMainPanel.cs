/*
 * Edits the application control part of a policy in a WinForms control with a tree on the left and
 * four stacked panels on the right. The tree holds one general settings node and three root nodes
 * whose children are the applicative, extension and trusted rule groups. Setting Object stores the
 * configuration, copies its PolicyGuid into each rule panel's temporary rules, binds the general
 * settings node, restores any missing default group and rebuilds the group nodes. Selecting a node
 * shows the one matching panel and gives it the node's Tag. Context menus and shortcut keys change
 * the groups in the model and then rebuild the tree, but only while the configuration's DBState is
 * CheckedOut.
 */
using DalsaVio;
using DalsaVio.ComponentModel;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Interfaces;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.BasePanels;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.RuleUtilities;
using DalsaVio.VelraBex.Types.SecurityPolicy;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationControlMainPanel
{
public partial class ApplicationMainPanel : SkyUserControl, IBrowsableListView, IObjectBrowsable
{
#region Fields

// image indices
private const int ApplicationImageIndex = 0;
/// <summary>
/// Each index is the position of an image added by SetupImages, so the constants and the order of
/// the Add calls there must change together.
/// </summary>
private const int ExtensionImageIndex = 1;
private const int TrustedImageIndex = 2;
private const int GroupImageIndex = 3;
private const int GeneralSettingsImageIndex = 4;

private ApplicationControlGeneralSettingsPanel generalSettingsPanel;
private ApplicativeRulePanel applicativeRulePanel;

//the current configuration
private SKApplicationControl _currentApplicationControl;
//the current panel
private IBrowsableListView _currentPanel;
private ExtensionRulePanel extensionRulePanel;
private TrustedRulePanel trustedRulePanel;
private readonly TreeNode _extensionRuleNode;
private readonly TreeNode _applicationRuleNode;
private readonly TreeNode _trustedRuleNode;
private readonly TreeNode _generalSettingsNode;
/// <summary>
/// Holds a reference to the group chosen by Copy or Ctrl+C; its runtime type decides which root
/// node a paste accepts, and a paste clears it.
/// </summary>
private IGroup _copiedRuleGroup;
#endregion

private IContainer components;
private SplitterEx detailSplitterEx;
private Panel applicationControlConfigurationPanel;
private GroupBoxContainer applicationControlGroupBoxContainer;
private ImageList _CategoriesImageList;
private ContextMenu contextMenuSingleGroup;
private MenuItem menuItemCopy;
private MenuItem menuItemRenameGroup;
private MenuItem menuItem2;
private MenuItem menuItemEnable;
private MenuItem menuItemDisable;
private MenuItem menuItemDeleteGroup;
private ContextMenu contextMenuGroup;
private MenuItem menuItemAddGroup;
private MenuItem menuItemRemoveGroups;
private MenuItem menuItem1;
private MenuItem menuItemPasteAllGroups;
private DalsaVio._Controls.GroupBox applicationControlGroupBox;
private TreeViewEx applicationControlTreeView;
private MenuItem menuItemDeleteAllGroups;
private SKControlBorder skControlBorder1;

[Browsable(false)]
public long Module
{
// Reads come from the panel shown last, while the setter below writes the same value to all four
// panels.
get { return _currentPanel.Module; }
set
{
trustedRulePanel.Module = value;
extensionRulePanel.Module = value;
applicativeRulePanel.Module = value;
generalSettingsPanel.Module = value;
}
}

[Browsable(false)]
public object Object
{
set
{
// A value that is not an SKApplicationControl leaves the field null and skips the refresh, so the
// tree keeps its old group nodes.
_currentApplicationControl = value as SKApplicationControl;
if (_currentApplicationControl != null)
{
// UpdatePolicyGuid writes into the TempRules collections, which exist only because
// DalsavioLoadComponent created them in the constructor.
UpdatePolicyGuid(_currentApplicationControl.PolicyGuid);
UpdateGeneralSettings();
// Any missing default group is added here, before UpdateGroups, so the rebuilt tree always shows
// one default group under each root.
CheckDefaultGroups();
UpdateGroups();
}
}
}

[Browsable(false)]
public bool Locked
{
get { return _currentPanel.Locked; }
set
{
applicativeRulePanel.Locked = value;
extensionRulePanel.Locked = value;
trustedRulePanel.Locked = value;
generalSettingsPanel.Locked = value;
}
}

[Browsable(false)]
public BrowsableAttributeHandler CanBrowseItem
{
get { return _currentPanel.CanBrowseItem; }
set
{
applicativeRulePanel.CanBrowseItem = value;
extensionRulePanel.CanBrowseItem = value;
trustedRulePanel.CanBrowseItem = value;
generalSettingsPanel.CanBrowseItem = value;
}
}

public ApplicationMainPanel()
{
InitializeComponent();
// Must run after InitializeComponent, because the designer code sets each panel's TempRules to
// null and this call replaces them with empty collections.
DalsavioLoadComponent();

// The general settings node is added first, so it is Nodes[0], the node from which UpdateGroups
// looks up the saved selection path.
_generalSettingsNode = applicationControlTreeView.Nodes.Add(Messages.GetString("__g_label_general_settings_protection", true), Messages.GetString("__g_desc_generalsettings__", true), GeneralSettingsImageIndex, GeneralSettingsImageIndex);
_applicationRuleNode = applicationControlTreeView.Nodes.Add(Messages.GetString("__g_desc_applirulefirewall__", true), Messages.GetString("__g_desc_applirulefirewall__", true), ApplicationImageIndex, ApplicationImageIndex);
_extensionRuleNode = applicationControlTreeView.Nodes.Add(Messages.GetString("__g_desc_extensionrulefirewall__", true), Messages.GetString("__g_desc_extensionrulefirewall__", true), ExtensionImageIndex, ExtensionImageIndex);
_trustedRuleNode = applicationControlTreeView.Nodes.Add(Messages.GetString("__g_desc_trustrulefirewall__", true), Messages.GetString("__g_desc_trustrulefirewall__", true), TrustedImageIndex, TrustedImageIndex);

// Only the trusted rule panel gets a layout key, loads its saved configuration from XML and joins
// the core layout table.
trustedRulePanel.Key = Core.Instance.GetKey(this, trustedRulePanel);
XmlUtils.LoadSingleConfiguration(trustedRulePanel, Core.Instance.XmlcoreConfiguration);
Core.Instance.LayoutTable.Add(trustedRulePanel);
}

private void DalsavioLoadComponent()
{
BackColor = Color.Transparent;

// initialize panels
applicativeRulePanel.TempRules = new ApplicativeRuleCollection();
trustedRulePanel.TempRules = new TrustedRuleCollection();
extensionRulePanel.TempRules = new ExtensionRuleCollection();

menuItemRenameGroup.Text = Messages.GetString("__g_m_rename__", true);
menuItemAddGroup.Text = Messages.GetString("__g_m_addgroup__", true);
menuItemDeleteGroup.Text = Messages.GetString("__g_m_deletegroup__", true);
menuItemDeleteAllGroups.Text = Messages.GetString("__g_m_removeallgroup__", true);
menuItemCopy.Text = Messages.GetString("__g_m_copygroup__", true);
menuItemPasteAllGroups.Text = Messages.GetString("__g_m_pastegroup__", true);

applicationControlGroupBoxContainer.Text = Messages.GetString("__g_gpo_applicative_rules__", true);
menuItemEnable.Text = Messages.GetString("__g_m_enable__", true);
menuItemDisable.Text = Messages.GetString("__g_m_disable__", true);

applicationControlGroupBox.Label = Messages.GetString("__g_gpo_applicative_rules__", true);
// Overrides the designer's false; the NodeGetEditLabel handler then supplies the group's plain
// name, while the node text may end with the disabled suffix.
applicationControlTreeView.CustomNodeEditLabelEnabled = true;

applicationControlTreeView.NodeGetEditLabel += ApplicationControlTreeView_NodeGetEditLabel;

SetupImages();
}

private void SetupImages()
{
_CategoriesImageList.Images.Add(Shared.policy_application_app_rules);
_CategoriesImageList.Images.Add(Shared.policy_application_extension);
_CategoriesImageList.Images.Add(Shared.policy_application_trusted_rules);

_CategoriesImageList.Images.Add(Shared.generic_data_folder);
_CategoriesImageList.Images.Add(Shared.generic_action_settings);
}

/// <summary>
/// Looks for a group whose name exactly matches the collection's default name, a case-sensitive
/// check; if there is none, it creates an empty TGroup with that name at index 0 and logs a warning
/// with the given message key. This runs on every Object assignment, but after one insert later
/// calls find the group and do nothing.
/// </summary>
private void CheckRuleGroupCollection<TGroup>(IGroupCollection groupCollection, string errorMessageKey)
where TGroup : IGroup, new()
{
if (!groupCollection.Any(g => g.Name == groupCollection.DefaultGroupName))
{
var newGroup = new TGroup { Name = groupCollection.DefaultGroupName };
groupCollection.Insert(0, newGroup);
Logger.Instance.LogUserMessage(Messages.GetString(errorMessageKey, true), eMessageSeverity.severityWarning);
}
}

private void CheckDefaultGroups()
{
CheckRuleGroupCollection<ApplicativeRuleGroup>(_currentApplicationControl.ApplicativeRuleGroupCollection, "__Missing_Applicativegroup_Error__");
CheckRuleGroupCollection<ExtensionRuleGroup>(_currentApplicationControl.ExtensionRuleGroupCollection, "__Missing_Extensiongroup_Error__");
CheckRuleGroupCollection<TrustedRuleGroup>(_currentApplicationControl.TrustedRuleGroupCollection, "__Missing_Applicationgroup_Error__");
}

/// <summary>
/// Updates the guid.
/// </summary>
/// <param name="PolicyGuid">The guid.</param>
private void UpdatePolicyGuid(object PolicyGuid)
{
// The PolicyGuid parameter is not read; the value comes from the current configuration, which the
// Object setter has already stored.
applicativeRulePanel.TempRules.PolicyGuid = _currentApplicationControl.PolicyGuid;
extensionRulePanel.TempRules.PolicyGuid = _currentApplicationControl.PolicyGuid;
trustedRulePanel.TempRules.PolicyGuid = _currentApplicationControl.PolicyGuid;
}

/// <summary>
/// Binds the general settings node to the behavior of the current application control.
/// </summary>
private void UpdateGeneralSettings()
{
// The Tag becomes the panel's Object when this node is selected, and SearchByObject matches the
// same behavior type to reach this node.
_generalSettingsNode.Tag = _currentApplicationControl.ApplicationControlBehavior;
}

/// <summary>
/// Updates the groups
/// </summary>
private void UpdateGroups()
{
// The path is saved before the child nodes are cleared and rebuilt, and the selection is dropped
// so it never points at a removed node.
var selectedPath = applicationControlTreeView.GetSelectedNodeFullPath();
applicationControlTreeView.SelectedNode = null;

// Context menus are attached only to a checked-out configuration; otherwise they are removed, so
// right-clicking the roots of a read-only configuration shows no menu.
if (_currentApplicationControl.DBState == EDBState.CheckedOut) //For admin node not edit
{
_applicationRuleNode.ContextMenu = contextMenuGroup;
_extensionRuleNode.ContextMenu = contextMenuGroup;
_trustedRuleNode.ContextMenu = contextMenuGroup;
}
else
{
_applicationRuleNode.ContextMenu = null;
_extensionRuleNode.ContextMenu = null;
_trustedRuleNode.ContextMenu = null;
}

//Create tree views for Exp and App rules
CreateGroupsNodes(_currentApplicationControl.ApplicativeRuleGroupCollection, _applicationRuleNode);
CreateGroupsNodes(_currentApplicationControl.ExtensionRuleGroupCollection, _extensionRuleNode);
CreateGroupsNodes(_currentApplicationControl.TrustedRuleGroupCollection, _trustedRuleNode);

// Reselecting by full path raises AfterSelect again, so the right panel gets the rebuilt node's
// Tag; the path includes the node text, which has " / " as separator.
applicationControlTreeView.SelectNodeFromFullPath(selectedPath, applicationControlTreeView.Nodes[0]);
}

private void CreateGroupsNodes(IGroupCollection groupCollection, TreeNode baseNode)
{
// The root's Tag is the whole collection, so selecting a root hands the collection to the rule
// panel, while a child node hands over a single group.
baseNode.Tag = groupCollection;
baseNode.Nodes.Clear();

// Ranks are repaired before the loop, so the nodes are added in the collection's order after that
// repair.
groupCollection.EnsureRanksAreValid();

foreach (var currentGroup in groupCollection)
{
// The node key is the group's Guid string, and the node is added before SetNodeStyle runs because
// that method reads node.TreeView.Font, which is null for a detached node.
var applicationGroupNode = baseNode.Nodes.Add(currentGroup.Guid.ToString(), GetGroupNodeDisplayText(currentGroup), GroupImageIndex, GroupImageIndex);
SetNodeStyle(applicationGroupNode, currentGroup);
applicationGroupNode.Tag = currentGroup;
if(_currentApplicationControl.DBState == EDBState.CheckedOut) //for admin not edit
{
applicationGroupNode.ContextMenu = contextMenuSingleGroup;
}
// Called once per group, so a collection with no groups leaves its root unexpanded.
baseNode.Expand();
}
}

private static void SetNodeStyle(TreeNode node, IGroup group)
{
// Every state other than Enabled is drawn in gray italics; an enabled node gets a null NodeFont,
// so it inherits the tree's font again.
if (group.State == EEnableState.Enabled)
{
node.ForeColor = DalsaVio._Controls.Drawing.Colors.ControlText;
node.NodeFont = null;
return;
}
node.ForeColor = DalsaVio._Controls.Drawing.Colors.GrayText;
node.NodeFont = new Font(node.TreeView.Font, FontStyle.Italic);
}

private static string GetGroupNodeDisplayText(IGroup group)
{
// For a disabled group named Office the text is "Office (" + the localized disabled word + ")"; an
// enabled group shows its bare name.
if (group.State != EEnableState.Enabled)
return string.Format("{0} ({1})", group.Name, Messages.GetString("__enum_disabled__", true));
return group.Name;
}

private event IdentifierLinks.RequestAvailableIdentifiersListEventHandler _requestAvailableIdentifiersList;

/// <summary>
/// Subscribers get the requests raised by the three rule panels, which are relayed by
/// Panel_RequestAvailableIdentifiersList with their original sender.
/// </summary>
public event IdentifierLinks.RequestAvailableIdentifiersListEventHandler RequestAvailableIdentifiersList
{
add { _requestAvailableIdentifiersList += value; }
remove { _requestAvailableIdentifiersList -= value; }
}

private void ApplicationControlTreeView_AfterSelect(object sender, TreeViewEventArgs e)
{
//hide all panels
extensionRulePanel.Hide();
// All four panels are hidden first, so a node of an unknown kind leaves nothing shown and
// _currentPanel set to null.
applicativeRulePanel.Hide();
trustedRulePanel.Hide();
generalSettingsPanel.Hide();

var selectedNode = e.Node;

//identify page to display
if (selectedNode == _generalSettingsNode)
{
// The general settings node is checked by identity before the Tag type tests, because its Tag is a
// behavior object and not a group.
_currentPanel = generalSettingsPanel;
}
else if (selectedNode == _extensionRuleNode || selectedNode.Tag is ExtensionRuleGroup)
{
_currentPanel = extensionRulePanel;
}
else if (selectedNode == _applicationRuleNode || selectedNode.Tag is ApplicativeRuleGroup)
{
_currentPanel = applicativeRulePanel;
}
else if (selectedNode == _trustedRuleNode || selectedNode.Tag is TrustedRuleGroup)
{
_currentPanel = trustedRulePanel;
}
else
{
_currentPanel = null;
return;
}

//display page
_currentPanel.Show();
// The panel is shown before it gets its Object, so each selection reloads the panel from the
// root's collection or from one group.
_currentPanel.Object = selectedNode.Tag;

var rulePanel = _currentPanel as GpoRulePanel;

if (rulePanel != null)
{
// Only rule panels get a title, which is the node's full path, such as the root's text, then " /
// ", then the group text.
rulePanel.PanelLabel = selectedNode.FullPath;
}
}

private void menuItemAddGroup_Click(object sender, EventArgs e)
{
if (_currentApplicationControl == null)
return;

TreeNode currentNode = applicationControlTreeView.SelectedNode;

if (currentNode == null)
return;

// Groups are only added when a root node is selected; with a group node selected nothing is added,
// but the tree is still rebuilt.
if (currentNode == _extensionRuleNode)
{
_currentApplicationControl.AddExtensionRuleGroup();
}
else if (currentNode == _applicationRuleNode)
{
_currentApplicationControl.AddApplicativeRuleGroup();
}
else if (currentNode == _trustedRuleNode)
{
_currentApplicationControl.AddTrustedRuleGroup();
}

UpdateGroups();
}

private void menuItemDeleteGroup_Click(object sender, EventArgs e)
{
TreeNode currentNode = applicationControlTreeView.SelectedNode;

// A node without a parent is a root or the general settings node, and neither of these can be
// deleted.
if (currentNode == null || currentNode.Parent == null)
return;

var group = currentNode.Tag as IGroup;

if(group == null)
return;

//Default group cannot be deleted
if (group.Name == group.ParentCollection.DefaultGroupName)
return;

//update selected node
applicationControlTreeView.SelectedNode = currentNode.Parent;

bool success = false;

if (group is ExtensionRuleGroup)
{
success = _currentApplicationControl.DeleteExtensionRuleGroup(group as ExtensionRuleGroup);
}
else if (group is ApplicativeRuleGroup)
{
success = _currentApplicationControl.DeleteApplicativeRuleGroup(group as ApplicativeRuleGroup);
}
else if (group is TrustedRuleGroup)
{
success = _currentApplicationControl.DeleteTrustedRuleGroup(group as TrustedRuleGroup);
}

// A failed delete neither logs nor rebuilds, so the tree still shows the group while the parent
// stays selected.
if (success)
{
Logger.Instance.LogUserMessage(string.Format(Messages.GetString("__ruleGroup_deletion_completed__", true), group.Name), eMessageSeverity.severityInfo);
UpdateGroups();
}
}

/// <summary>
/// With the defaults, a call both hides and disables the item; NodeMouseClick uses this to reset
/// every item before it shows some again.
/// </summary>
private void SetMenuItemStatus(MenuItem menuItem, bool isVisible = false, bool isEnabled = false)
{
menuItem.Visible = isVisible;
menuItem.Enabled = isEnabled;
}

private void ApplicationControlTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
{
//select node (used for "add new group" and "paste" actions)
applicationControlTreeView.SelectedNode = e.Node;

SetMenuItemStatus(menuItemAddGroup);
SetMenuItemStatus(menuItemCopy);
SetMenuItemStatus(menuItemDeleteGroup);
SetMenuItemStatus(menuItemDisable);
SetMenuItemStatus(menuItemEnable);
SetMenuItemStatus(menuItemPasteAllGroups);
SetMenuItemStatus(menuItemRemoveGroups);
SetMenuItemStatus(menuItemRenameGroup);
SetMenuItemStatus(menuItemDeleteAllGroups);

//one of the root node is selected
if (e.Node == _extensionRuleNode || e.Node == _applicationRuleNode || e.Node == _trustedRuleNode)
{
SetMenuItemStatus(menuItemAddGroup, true, true);
SetMenuItemStatus(menuItemDeleteGroup, true, true);

// Paste is always visible on a root but is enabled only once a group has been copied.
if (_copiedRuleGroup == null)
{
SetMenuItemStatus(menuItemPasteAllGroups, true);
}
else
{
SetMenuItemStatus(menuItemPasteAllGroups, true, true);
}

// Enabled only when the clicked root's collection holds more than one group; with one group,
// normally just the default, the item is visible but disabled.
if ((e.Node == _extensionRuleNode && _currentApplicationControl.ExtensionRuleGroupCollection.Count > 1)
|| (e.Node == _applicationRuleNode && _currentApplicationControl.ApplicativeRuleGroupCollection.Count > 1)
|| (e.Node == _trustedRuleNode && _currentApplicationControl.TrustedRuleGroupCollection.Count > 1))
{
SetMenuItemStatus(menuItemDeleteAllGroups, true, true);
}
else
{
SetMenuItemStatus(menuItemDeleteAllGroups, true);
}
}
//a node corresponding to a group is selected
else
{
// but default group is selected
if (e.Node.Tag is ExtensionRuleGroup && (e.Node.Tag as ExtensionRuleGroup).Name == _currentApplicationControl.ExtensionRuleGroupCollection.DefaultGroupName ||
(e.Node.Tag is ApplicativeRuleGroup && (e.Node.Tag as ApplicativeRuleGroup).Name == _currentApplicationControl.ApplicativeRuleGroupCollection.DefaultGroupName) ||
(e.Node.Tag is TrustedRuleGroup && (e.Node.Tag as TrustedRuleGroup).Name == _currentApplicationControl.TrustedRuleGroupCollection.DefaultGroupName))
{
// cannot be renamed and cannot be deleted
SetMenuItemStatus(menuItemCopy, true, true);
// Visible but disabled, so users see that the default group exists but cannot rename it; Delete
// below follows the same pattern.
SetMenuItemStatus(menuItemRenameGroup, true);
// Only the opposite action of the current state is shown, so an enabled group offers Disable and
// any other state offers Enable.
if ((e.Node.Tag as IGroup).State == EEnableState.Enabled)
{
SetMenuItemStatus(menuItemDisable, true, true);
}
else
{
SetMenuItemStatus(menuItemEnable, true, true);
}
SetMenuItemStatus(menuItemDeleteGroup, true);
}
else
{
// but a non-default group is selected
if (e.Node.Tag is ExtensionRuleGroup && (e.Node.Tag as ExtensionRuleGroup).Name != _currentApplicationControl.ExtensionRuleGroupCollection.DefaultGroupName
|| (e.Node.Tag is ApplicativeRuleGroup && (e.Node.Tag as ApplicativeRuleGroup).Name != _currentApplicationControl.ApplicativeRuleGroupCollection.DefaultGroupName) ||
(e.Node.Tag is TrustedRuleGroup && (e.Node.Tag as TrustedRuleGroup).Name != _currentApplicationControl.TrustedRuleGroupCollection.DefaultGroupName))
{
//everything is allowed
SetMenuItemStatus(menuItemCopy, true, true);
// A node whose Tag matches neither test, such as the general settings node, leaves every item
// hidden.
SetMenuItemStatus(menuItemRenameGroup, true, true);
if ((e.Node.Tag as IGroup).State == EEnableState.Enabled)
{
SetMenuItemStatus(menuItemDisable, true, true);
}
else
{
SetMenuItemStatus(menuItemEnable, true, true);
}
SetMenuItemStatus(menuItemDeleteGroup, true, true);
}
}
}
}

private void menuItemPasteAllGroups_Click(object sender, EventArgs e)
{
TreeNode currentNode = applicationControlTreeView.SelectedNode;

if (currentNode == null || _copiedRuleGroup == null)
return;

var gpoController = ControllerFactory.GetInstance<GPOController>();

var panel = _currentPanel as GpoRulePanel;
// The first rule selected in the current rule panel is passed to CopyGroup; with no rule panel or
// no selection it is null.
var selectedRule = panel == null ? null : panel.SelectedRules.FirstOrDefault();

IGroup newGroup = null;

// The copied group must be of the type that belongs under the selected root; pasting an extension
// group on the applicative root only logs a warning and keeps the copied group.
if (_copiedRuleGroup is ExtensionRuleGroup && currentNode == _extensionRuleNode)
{
newGroup = gpoController.CopyGroup(_copiedRuleGroup, this._currentApplicationControl.ExtensionRuleGroupCollection, selectedRule);
}
else if (_copiedRuleGroup is ApplicativeRuleGroup && currentNode == _applicationRuleNode)
{
newGroup = gpoController.CopyGroup(_copiedRuleGroup, this._currentApplicationControl.ApplicativeRuleGroupCollection, selectedRule);
}
else if (_copiedRuleGroup is TrustedRuleGroup && currentNode == _trustedRuleNode)
{
newGroup = gpoController.CopyGroup(_copiedRuleGroup, this._currentApplicationControl.TrustedRuleGroupCollection, selectedRule);
}
else
{
Logger.Instance.LogUserMessage(Messages.GetString("__g_group_copy_paste_invalid__", true), eMessageSeverity.severityWarning);
return;
}

if (newGroup != null)
{
Logger.Instance.LogUserMessage(Messages.FormatString("__g_group_copy_paste_success__", _copiedRuleGroup.Name), eMessageSeverity.severityInfo);
}
else
{
Logger.Instance.LogUserMessage(Messages.FormatString("__g_group_copy_paste_error__", _copiedRuleGroup.Name), eMessageSeverity.severityError);
}

// The tree is rebuilt even when CopyGroup returned null, and the copied group is cleared either
// way, so each copy can be pasted once.
UpdateGroups();
_copiedRuleGroup = null;
// The panel was taken before the rebuild, and the rows of the new group are selected in it after a
// successful paste.
if (panel != null && newGroup != null)
{
// select copied rules
panel.SelectedRules = newGroup.RuleCollection.Rules;
}
}

private void menuItemCopy_Click(object sender, EventArgs e)
{
TreeNode currentNode = applicationControlTreeView.SelectedNode;

if (currentNode == null)
return;

if (currentNode.Tag == null)
return;

// Only a reference is kept; a root node's Tag is a collection, so the cast gives null there and
// the copied group is cleared.
_copiedRuleGroup = currentNode.Tag as IGroup;
}

private void menuItemRenameGroup_Click(object sender, EventArgs e)
{
// BeginEdit raises BeforeLabelEdit, which can still cancel the edit, for example on the default
// group.
applicationControlTreeView.SelectedNode.BeginEdit();
}

private void ApplicationControlTreeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
{
// Editing needs a checked-out configuration and a non-root node whose Tag is a non-default group;
// the general settings node fails the IGroup test.
bool allowEditOperation =
_currentApplicationControl.DBState == EDBState.CheckedOut //active node
&& e.Node != null
&& e.Node != _extensionRuleNode
&& e.Node != _applicationRuleNode
&& e.Node != _trustedRuleNode
&& e.Node.Tag is IGroup
&& ((IGroup)e.Node.Tag).Name != ((IGroup)e.Node.Tag).ParentCollection.DefaultGroupName;

e.CancelEdit = !allowEditOperation;
}

private void menuItemDeleteAllGroups_Click(object sender, EventArgs e)
{
// The confirmation comes first, so cancelling it leaves the collection untouched whichever node is
// selected.
if (MessageBoxes.ShowQuestionOKCancel(this, "__g_all_groups_delete_confirmation__") != DialogResult.OK)
{
return;
}

IGroupCollection groupCollection = null;

if (applicationControlTreeView.SelectedNode == _extensionRuleNode)
{
//extension rules
groupCollection = _currentApplicationControl.ExtensionRuleGroupCollection;
}
else if (applicationControlTreeView.SelectedNode == _applicationRuleNode)
{
//application rules
groupCollection = _currentApplicationControl.ApplicativeRuleGroupCollection;
}
else if (applicationControlTreeView.SelectedNode == _trustedRuleNode)
{
//trusted rules
groupCollection = _currentApplicationControl.TrustedRuleGroupCollection;
}

if (groupCollection != null)
{
groupCollection.DeleteAllGroups();
// The message is formatted with the selected root's text, which names the category that was
// emptied.
Logger.Instance.LogUserMessage(string.Format(Messages.GetString("__ruleGroup_delete_all_completed__", true), applicationControlTreeView.SelectedNode.Text), eMessageSeverity.severityInfo);
UpdateGroups();
}
}

/// <summary>
/// Used to rename the group
/// </summary>
/// <param name="sender"></param>
/// <param name="e"></param>
private async void ApplicationControlTreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
{
//cancel for all edit cases
e.CancelEdit = true;

//empty new name
if (string.IsNullOrWhiteSpace(e.Label))
{
return;
}

if (_currentApplicationControl.DBState != EDBState.CheckedOut) // for editable nodes only
{
return;
}

if (e.Node == _extensionRuleNode || e.Node == _applicationRuleNode || e.Node == _trustedRuleNode)
{
// not possible to rename at their level
return;
}

// The name is trimmed, so "  Office " is stored as "Office", while a label of only spaces was
// rejected above.
var targetName = e.Label.Trim();
var group = (IGroup)e.Node.Tag;

if (group == null)
{
return;
}

// default group
if (targetName == group.ParentCollection.DefaultGroupName)
{
Logger.Instance.LogUserMessage(Messages.GetString("__g_group_cannot_rename_to_default_name__", true), eMessageSeverity.severityError);
return;
}

// name already in use
if (group.ParentCollection.Any(g => string.Compare(targetName, g.Name, StringComparison.OrdinalIgnoreCase) == 0))
{
return;
}

// update group name
group.Name = targetName;

// update node accordingly
e.Node.Name = group.Guid.ToString();
e.Node.Text = GetGroupNodeDisplayText(group);

// update panel title if required
var panel = _currentPanel as GpoRulePanel;
if (panel != null)
{
panel.PanelLabel = e.Node.FullPath;
}

// Slightly delay reordering so that edit box is correctly closed
await Task.Delay(50);
// The method is async void, so the await gives back control to the tree; in WinForms the code
// after it continues on the UI thread, where the rebuild runs.
UpdateGroups();
}

private void menuItemEnable_Click(object sender, EventArgs e)
{
MenuItemEnableDisableClick(applicationControlTreeView.SelectedNode, EEnableState.Enabled);
}

private void menuItemDisable_Click(object sender, EventArgs e)
{
MenuItemEnableDisableClick(applicationControlTreeView.SelectedNode, EEnableState.Disabled);
}

/// <summary>
/// Enable and Disable share this path: the state is set on the group and the rebuild then redraws
/// the node's text, color and font.
/// </summary>
private void MenuItemEnableDisableClick(TreeNode node, EEnableState newState)
{
var group = node.Tag as IGroup;

if(group == null)
return;

group.State = newState;
UpdateGroups();
}

private void ApplicationControlTreeView_KeyDown(object sender, KeyEventArgs e)
{
//Impossible to rename, delete or paste a group on the passive policy
if (_currentApplicationControl.DBState != EDBState.CheckedOut)
return;

if (e.KeyCode == Keys.F2 && applicationControlTreeView.SelectedNode != null)
{
//F2 -> edit selected group name
applicationControlTreeView.SelectedNode.BeginEdit();
}
else if (e.KeyCode == Keys.Delete)
{
// DEL -> delete selected group
menuItemDeleteGroup_Click(sender, new EventArgs());
}
else if (e.KeyCode == Keys.V && e.Control)
{
// CTRL + V -> paste copied group
if (_copiedRuleGroup != null)
{
// Ctrl+V first selects the root that matches the copied group's type, which raises AfterSelect and
// lets the paste handler's type check pass.
if (_copiedRuleGroup is ApplicativeRuleGroup)
{
applicationControlTreeView.SelectedNode = _applicationRuleNode;
}
else if (_copiedRuleGroup is ExtensionRuleGroup)
{
applicationControlTreeView.SelectedNode = _extensionRuleNode;
}
else if (_copiedRuleGroup is TrustedRuleGroup)
{
applicationControlTreeView.SelectedNode = _trustedRuleNode;
}

menuItemPasteAllGroups_Click(sender, new EventArgs());
}
}
else if (e.KeyCode == Keys.C && e.Control)
{
// CTRL + C -> copy selected group
if (applicationControlTreeView.SelectedNode != null && applicationControlTreeView.SelectedNode.Tag is IGroup)
{
// Only group nodes can be copied with the keyboard; on a root node the previous copied group is
// kept.
_copiedRuleGroup = applicationControlTreeView.SelectedNode.Tag as IGroup;
}
}
}

private void Panel_RequestAvailableIdentifiersList(object sender, IdentifierLinks.IdentifierListUpdateEventArgs e)
{
if (_requestAvailableIdentifiersList != null)
_requestAvailableIdentifiersList.Invoke(sender, e);
}

private void ApplicationControlTreeView_NodeGetEditLabel(object sender, TreeViewEx.NodeGetEditLabelEventArgs e)
{
var group = e.Node.Tag as IGroup;
if (group != null)
{
e.Label = group.Name;
}
}

/// <summary>
/// The objects list is indexed from the outer object down to the inner one, and level counts the
/// entries still to use. For level 3, objects[2] is checked; if it is a group collection,
/// objects[1] is taken as the group and the current panel continues with level 1 to reach the rule.
/// </summary>
public void SearchByObject(Collection<object> objects, int level, long rid)
{
level--;
object currentObject = objects[level];

if (currentObject is IGroupCollection)
{
level--;

var applicativeRuleGroup = objects[level] as ApplicativeRuleGroup;
if (applicativeRuleGroup != null)
{
foreach (TreeNode node in _applicationRuleNode.Nodes)
{
var TargetRuleGroup = node.Tag as ApplicativeRuleGroup;
// Groups are matched by Guid rather than by name or by reference, because the nodes were created
// from the collection when the tree was last rebuilt.
if (applicativeRuleGroup.Guid == TargetRuleGroup.Guid)
{
// The handler is called directly before SelectedNode is set; when the node was already selected,
// setting it raises no event, and this direct call still loads the panel.
ApplicationControlTreeView_AfterSelect(this, new TreeViewEventArgs(node));
applicationControlTreeView.SelectedNode = node;
}
}
}

var trustedRuleGroup = objects[level] as TrustedRuleGroup;
if (trustedRuleGroup != null)
{
foreach (TreeNode node in _trustedRuleNode.Nodes)
{
var TargetRuleGroup = node.Tag as TrustedRuleGroup;
if (trustedRuleGroup.Guid == TargetRuleGroup.Guid)
{
ApplicationControlTreeView_AfterSelect(this, new TreeViewEventArgs(node));
applicationControlTreeView.SelectedNode = node;
}
}
}

var extensionRuleGroup = objects[level] as ExtensionRuleGroup;
if (extensionRuleGroup != null)
{
foreach (TreeNode node in _extensionRuleNode.Nodes)
{
var TargetRuleGroup = node.Tag as ExtensionRuleGroup;
if (extensionRuleGroup.Guid == TargetRuleGroup.Guid)
{
ApplicationControlTreeView_AfterSelect(this, new TreeViewEventArgs(node));
applicationControlTreeView.SelectedNode = node;
}
}
}
}
else if (currentObject is ApplicationControlBehavior)
{
applicationControlTreeView.SelectedNode = _generalSettingsNode;
}

// The current panel, chosen by the selection above, receives the same list and the decremented
// level so it can search further down.
var browsable = _currentPanel as IObjectBrowsable;
if (browsable != null)
{
browsable.SearchByObject(objects, level, rid);
}
}

void IBrowsableListView.Show()
{
// The explicit interface method forwards to the control's own Show, so the interface call shows
// this whole control.
base.Show();
}

protected override void Dispose(bool disposing)
{
if (disposing && (components != null))
{
// The components container owns the image list, which was created with it in InitializeComponent.
components.Dispose();
}
base.Dispose(disposing);
}

/// <summary>
/// Controls are added in the order configuration panel, splitter, group box container; WinForms
/// docks in reverse order, so the left container docks first, then the splitter, and the fill panel
/// takes the rest.
/// </summary>
private void InitializeComponent()
{
components = new Container();
detailSplitterEx = new SplitterEx();
applicationControlConfigurationPanel = new Panel();
applicativeRulePanel = new ApplicativeRulePanel();
trustedRulePanel = new TrustedRulePanel();
extensionRulePanel = new ExtensionRulePanel();
generalSettingsPanel = new ApplicationControlGeneralSettingsPanel();
_CategoriesImageList = new ImageList(components);
applicationControlGroupBoxContainer = new GroupBoxContainer();
applicationControlGroupBox = new DalsaVio._Controls.GroupBox();
applicationControlTreeView = new TreeViewEx();
skControlBorder1 = new SKControlBorder();
contextMenuSingleGroup = new ContextMenu();
menuItemCopy = new MenuItem();
menuItemRenameGroup = new MenuItem();
menuItem2 = new MenuItem();
menuItemEnable = new MenuItem();
menuItemDisable = new MenuItem();
menuItemDeleteGroup = new MenuItem();
contextMenuGroup = new ContextMenu();
menuItemAddGroup = new MenuItem();
menuItemPasteAllGroups = new MenuItem();
menuItem1 = new MenuItem();
menuItemRemoveGroups = new MenuItem();
menuItemDeleteAllGroups = new MenuItem();
applicationControlConfigurationPanel.SuspendLayout();
applicationControlGroupBoxContainer.SuspendLayout();
applicationControlGroupBox.SuspendLayout();
skControlBorder1.SuspendLayout();
SuspendLayout();
//
// detailSplitterEx
//
detailSplitterEx.Location = new Point(222, 0);
detailSplitterEx.MinExtra = 0;
detailSplitterEx.MinSize = 0;
detailSplitterEx.Name = "detailSplitterEx";
detailSplitterEx.Size = new Size(5, 516);
detailSplitterEx.TabIndex = 1;
detailSplitterEx.TabStop = false;
//
// applicationControlConfigurationPanel
//
applicationControlConfigurationPanel.Controls.Add(applicativeRulePanel);
applicationControlConfigurationPanel.Controls.Add(trustedRulePanel);
applicationControlConfigurationPanel.Controls.Add(extensionRulePanel);
applicationControlConfigurationPanel.Controls.Add(generalSettingsPanel);
applicationControlConfigurationPanel.Dock = DockStyle.Fill;
applicationControlConfigurationPanel.Location = new Point(227, 0);
applicationControlConfigurationPanel.Name = "applicationControlConfigurationPanel";
applicationControlConfigurationPanel.Size = new Size(774, 516);
applicationControlConfigurationPanel.TabIndex = 2;
//
// applicativeRulePanel
//
applicativeRulePanel.CanBrowseItem = null;
applicativeRulePanel.CurrentRuleCollection = null;
applicativeRulePanel.Dock = DockStyle.Fill;
applicativeRulePanel.ImageName = "";
applicativeRulePanel.LoadingRank = 1;
applicativeRulePanel.Location = new Point(0, 0);
applicativeRulePanel.Module = 0;
applicativeRulePanel.Name = "applicativeRulePanel";
applicativeRulePanel.Object = null;
applicativeRulePanel.Size = new Size(774, 516);
applicativeRulePanel.TabIndex = 0;
applicativeRulePanel.TempRules = null;
applicativeRulePanel.ToolBarExButtonChangeStateToWarningVisible = true;
applicativeRulePanel.ToolBarExButtonChangeStateVisible = true;
applicativeRulePanel.UserMode = EUserMode.enumPolicyAdmin;
applicativeRulePanel.RequestAvailableIdentifiersList += Panel_RequestAvailableIdentifiersList;
//
// trustedRulePanel
//
trustedRulePanel.AdvancedMode = false;
trustedRulePanel.CanBrowseItem = null;
trustedRulePanel.CurrentRuleCollection = null;
trustedRulePanel.Data = null;
trustedRulePanel.Dock = DockStyle.Fill;
trustedRulePanel.FromXmlSuccessful = false;
trustedRulePanel.ImageName = "";
trustedRulePanel.Key = null;
trustedRulePanel.LoadingRank = int.MaxValue;
trustedRulePanel.Location = new Point(0, 0);
trustedRulePanel.Module = 0;
trustedRulePanel.Name = "trustedRulePanel";
trustedRulePanel.Object = null;
trustedRulePanel.Size = new Size(774, 516);
trustedRulePanel.TabIndex = 2;
trustedRulePanel.TempRules = null;
trustedRulePanel.ToolBarExButtonChangeStateToWarningVisible = false;
trustedRulePanel.ToolBarExButtonChangeStateVisible = true;
trustedRulePanel.UserMode = EUserMode.enumPolicyAdmin;
trustedRulePanel.RequestAvailableIdentifiersList += Panel_RequestAvailableIdentifiersList;
//
// extensionRulePanel
//
extensionRulePanel.CanBrowseItem = null;
extensionRulePanel.CurrentRuleCollection = null;
extensionRulePanel.Dock = DockStyle.Fill;
extensionRulePanel.ImageName = "";
extensionRulePanel.LoadingRank = int.MaxValue;
extensionRulePanel.Location = new Point(0, 0);
extensionRulePanel.Module = 0;
extensionRulePanel.Name = "extensionRulePanel";
extensionRulePanel.Object = null;
extensionRulePanel.Size = new Size(774, 516);
extensionRulePanel.TabIndex = 1;
extensionRulePanel.TempRules = null;
extensionRulePanel.ToolBarExButtonChangeStateToWarningVisible = true;
extensionRulePanel.ToolBarExButtonChangeStateVisible = true;
extensionRulePanel.UserMode = EUserMode.enumPolicyAdmin;
extensionRulePanel.RequestAvailableIdentifiersList += Panel_RequestAvailableIdentifiersList;
//
// generalSettingsPanel
//
generalSettingsPanel.CanBrowseItem = null;
generalSettingsPanel.Dock = DockStyle.Fill;
generalSettingsPanel.Location = new Point(0, 0);
generalSettingsPanel.Module = -1;
generalSettingsPanel.Name = "generalSettingsPanel";
generalSettingsPanel.Size = new Size(774, 516);
generalSettingsPanel.TabIndex = 0;
//
// _CategoriesImageList
//
_CategoriesImageList.ColorDepth = ColorDepth.Depth8Bit;
_CategoriesImageList.ImageSize = new System.Drawing.Size(16, 16);
_CategoriesImageList.TransparentColor = Color.Transparent;
//
// applicationControlGroupBoxContainer
//
applicationControlGroupBoxContainer.Controls.Add(applicationControlGroupBox);
applicationControlGroupBoxContainer.Dock = DockStyle.Left;
applicationControlGroupBoxContainer.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
applicationControlGroupBox});
applicationControlGroupBoxContainer.Location = new Point(0, 0);
applicationControlGroupBoxContainer.Name = "applicationControlGroupBoxContainer";
applicationControlGroupBoxContainer.Size = new Size(222, 516);
applicationControlGroupBoxContainer.TabIndex = 0;
//
// applicationControlGroupBox
//
applicationControlGroupBox.Control = applicationControlTreeView;
applicationControlGroupBox.Controls.Add(skControlBorder1);
applicationControlGroupBox.Dock = DockStyle.Fill;
applicationControlGroupBox.Image = Shared.policy_application_trusted_rules;
applicationControlGroupBox.Label = "Application Control";
applicationControlGroupBox.Location = new Point(0, 0);
applicationControlGroupBox.Name = "applicationControlGroupBox";
applicationControlGroupBox.Padding = new Padding(0, 28, 0, 0);
applicationControlGroupBox.Size = new Size(222, 516);
applicationControlGroupBox.TabIndex = 1;
//
// applicationControlTreeView
//
applicationControlTreeView.BorderStyle = BorderStyle.None;
applicationControlTreeView.CustomNodeEditLabelEnabled = false;
applicationControlTreeView.Dock = DockStyle.Fill;
applicationControlTreeView.HideSelection = false;
applicationControlTreeView.ImageIndex = 0;
applicationControlTreeView.ImageList = _CategoriesImageList;
applicationControlTreeView.ItemHeight = 18;
applicationControlTreeView.LabelEdit = true;
applicationControlTreeView.Location = new Point(1, 1);
applicationControlTreeView.Name = "applicationControlTreeView";
applicationControlTreeView.PathSeparator = " / ";
applicationControlTreeView.SelectedImageIndex = 0;
applicationControlTreeView.ShowLines = false;
applicationControlTreeView.Size = new Size(220, 486);
applicationControlTreeView.TabIndex = 0;
applicationControlTreeView.BeforeLabelEdit += ApplicationControlTreeView_BeforeLabelEdit;
applicationControlTreeView.AfterLabelEdit += ApplicationControlTreeView_AfterLabelEdit;
applicationControlTreeView.AfterSelect += ApplicationControlTreeView_AfterSelect;
applicationControlTreeView.NodeMouseClick += ApplicationControlTreeView_NodeMouseClick;
applicationControlTreeView.KeyDown += ApplicationControlTreeView_KeyDown;
//
// skControlBorder1
//
skControlBorder1.Controls.Add(applicationControlTreeView);
skControlBorder1.Dock = DockStyle.Fill;
skControlBorder1.Location = new Point(0, 28);
skControlBorder1.Name = "skControlBorder1";
skControlBorder1.Padding = new Padding(1);
skControlBorder1.Size = new Size(222, 488);
skControlBorder1.TabIndex = 1;
//
// contextMenuSingleGroup
//
contextMenuSingleGroup.MenuItems.AddRange(new MenuItem[] {
menuItemCopy,
menuItemRenameGroup,
menuItem2,
menuItemEnable,
menuItemDisable,
menuItemDeleteGroup});
//
// menuItemCopy
//
menuItemCopy.Index = 0;
menuItemCopy.Text = "Copy";
menuItemCopy.Click += menuItemCopy_Click;
//
// menuItemRenameGroup
//
menuItemRenameGroup.Index = 1;
menuItemRenameGroup.Text = "Rename Group";
menuItemRenameGroup.Click += menuItemRenameGroup_Click;
//
// menuItem2
//
menuItem2.Index = 2;
menuItem2.Text = "-";
//
// menuItemEnable
//
menuItemEnable.Index = 3;
menuItemEnable.Text = "Enable";
menuItemEnable.Click += menuItemEnable_Click;
//
// menuItemDisable
//
menuItemDisable.Index = 4;
menuItemDisable.Text = "Disable";
menuItemDisable.Visible = false;
menuItemDisable.Click += menuItemDisable_Click;
//
// menuItemDeleteGroup
//
menuItemDeleteGroup.Index = 5;
menuItemDeleteGroup.Text = "Delete Group";
menuItemDeleteGroup.Click += menuItemDeleteGroup_Click;
//
// contextMenuGroup
//
contextMenuGroup.MenuItems.AddRange(new MenuItem[] {
menuItemAddGroup,
menuItemPasteAllGroups,
menuItem1,
menuItemRemoveGroups,
menuItemDeleteAllGroups});
//
// menuItemAddGroup
//
menuItemAddGroup.Index = 0;
menuItemAddGroup.Text = "Add Group";
menuItemAddGroup.Click += menuItemAddGroup_Click;
//
// menuItemPasteAllGroups
//
menuItemPasteAllGroups.Index = 1;
menuItemPasteAllGroups.Text = "Paste Group";
menuItemPasteAllGroups.Click += menuItemPasteAllGroups_Click;
//
// menuItem1
//
menuItem1.Index = 2;
menuItem1.Text = "-";
//
// menuItemRemoveGroups
//
menuItemRemoveGroups.Index = 3;
menuItemRemoveGroups.Text = "Delete Group";
//
// menuItemDeleteAllGroups
//
menuItemDeleteAllGroups.Index = 4;
menuItemDeleteAllGroups.Text = "Delete All Groups";
menuItemDeleteAllGroups.Click += menuItemDeleteAllGroups_Click;
//
// ApplicationMainPanel
//
Controls.Add(applicationControlConfigurationPanel);
Controls.Add(detailSplitterEx);
Controls.Add(applicationControlGroupBoxContainer);
Name = "ApplicationMainPanel";
Size = new Size(1001, 516);
applicationControlConfigurationPanel.ResumeLayout(false);
applicationControlGroupBoxContainer.ResumeLayout(false);
applicationControlGroupBox.ResumeLayout(false);
skControlBorder1.ResumeLayout(false);
ResumeLayout(false);
}
}
}
