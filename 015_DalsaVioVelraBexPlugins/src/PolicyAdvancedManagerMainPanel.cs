/*
 * Shows a policy as a tree of rule wizards with their rule groups under each, and lets the user
 * add, rename, enable or disable, copy, paste and remove groups from context menus or keys. The
 * constructor converts the console permissions into the wizards' permission set before loading the
 * wizards, and LoadPanels rebuilds the tree for each policy. BeforeSelect decides which panel
 * _MainContainer shows. Group edits only go ahead while the policy's DBState is OUTED, and several
 * handlers then assign Policy to itself through the base class.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

using DalsaVio._Localization;

using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex.Wizards;
using DalsaVio.VelraBex.Reporting;
using static DalsaVio.VelraBex.Core;

namespace DalsaVio.VelraBex.Plugins
{
	public sealed class PolicyAdvancedManagerMainPanel : PolicyManagerMainPanel
	{
		/// <summary>
		/// The localized texts overwrite the designer texts, so DalsavioLoadComponent must run
		/// after InitializeComponent.
		/// </summary>
		public PolicyAdvancedManagerMainPanel(EnvironmentManagerCommandPanel command) : base(command)
		{
			InitializeComponent();
			DalsavioLoadComponent();
			_UserMode = eUserMode.Advanced;
			PermissionCollection permissions = new PermissionCollection();
			AddWizardPermissions(permissions, Instance.Permissions);
			LoadWizards(permissions);
		}

		// The wizards check the older permission set: each of the console's permissions, by name
		private static void AddWizardPermissions(PermissionCollection wizardPermissions, DalsaVio.VelraBex.Types.UserManagement.Permissions.PermissionCollection permissions)
		{
			foreach (DalsaVio.VelraBex.Types.UserManagement.Permissions.Permission permission in permissions)
			{
				Permission item = new Permission();
				item.dbName = permission.DBName;
				item.permit = (permission.Permit == DalsaVio.VelraBex.Types.UserManagement.Permissions.EPermit.True) ? ePermit._true : ePermit._false;
				wizardPermissions.Add(item);
				AddWizardPermissions(wizardPermissions, permission.Children);
			}
		}
		
		public TreeView TreeView
		{
			get
			{
				return treeView1;
			}
		}
		private void DalsavioLoadComponent()
		{
			menuItemCopy.Text = DalsaVio._Localization.Messages.GetString("__g_m_copy__");
			menuItemGroupRename.Text = DalsaVio._Localization.Messages.GetString("__g_m_rename__");
			menuItemGroupRemove.Text = DalsaVio._Localization.Messages.GetString("__g_m_remove__");
			menuItemAddGroup.Text = DalsaVio._Localization.Messages.GetString("__g_m_addgroup__");
			menuItemCopyAllGroup.Text = DalsaVio._Localization.Messages.GetString("__g_m_copyallgroup__");
			menuItemPaste.Text = DalsaVio._Localization.Messages.GetString("__g_m_pastegroup__");
			menuItemRemoveGroups.Text = DalsaVio._Localization.Messages.GetString("__g_m_removeallgroup__");
		}

		/// <summary>
		/// A null policy leaves the existing tree untouched. Only wizards that are rule panels and
		/// pass the licence check get a node and child group nodes. Context menus are attached only
		/// when the policy is outted.
		/// </summary>
		protected override void LoadPanels(skPolicy policy)
		{
			try
			{
				if (policy == null)
					return;
				// Images are cleared because LoadPanel and LoadRuleGroups add fresh images to
				// imageList1 for every rebuild.
				imageList1.Images.Clear();

				treeView1.BeginUpdate();
				treeView1.SelectedNode = null;
				treeView1.Nodes.Clear();
				foreach (IPlugin plugin in _Wizards)
				{
					// Every wizard receives the policy, including those that get no tree node.
					plugin.Policy = policy;
					if (!(plugin is IRulePanel))
						continue;

					IRulePanel panel = plugin as IRulePanel;

					if (panel == null)
						continue;
				 // FwModule is stored on the panel first, and the same value is then checked, so a
				 // wizard without licence access is left out of the tree.
				 panel.FwModule = TypeCore.Instance.GetPermitLicenceAccess();
				 if (!TypeCore.Instance.isPermitLicenceAccess(panel.FwModule))
				 continue;

				 TreeNode treeNode = RulePanel.LoadPanel(plugin.Description, plugin.ImageIndex, plugin, RulePanel.IsOutted(policy) ? contextMenuFirewall : null, treeView1.Nodes, imageList1.Images);
				 if (treeNode != null)
				 {
				 	RulePanel.LoadRuleGroups(treeNode.Nodes, imageList1.Images, panel.Groups, RulePanel.IsOutted(policy) ? contextMenuGroup : null);
				 }
				}

				treeView1.ExpandAll();

				treeView1.EndUpdate();
				foreach (AdvancedPanel panel in _Wizards)
				{
					// Panels are locked whenever the policy is not outted, matching the same test
					// that decides whether context menus are attached.
					panel.Lock = !RulePanel.IsOutted(policy);
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		/// <summary>
		/// A group node shows its parent's RulePanel. RuleGroup is set to that node's group, while
		/// choosing the wizard node itself resets RuleGroup to null, so one RulePanel control
		/// serves both kinds of node.
		/// </summary>
		protected override void BeforeSelect(TreeViewCancelEventArgs e)
		{
			try
			{
				if (e.Node.Tag is EmptyPanel)
					_MainContainer.Control = e.Node.Tag as Control;
				else if (e.Node.Tag is RulePanel)
				{
					RulePanel panel = e.Node.Tag as RulePanel;
					if (panel == null) return;
					panel.RuleGroup = null;
					_MainContainer.Control = e.Node.Tag as Control;
				}
				else if (e.Node.Tag is SettingPanel)
					_MainContainer.Control = e.Node.Tag as System.Windows.Forms.Control;
				else if (e.Node.Tag is RuleGroup && e.Node.Parent != null && e.Node.Parent.Tag is RulePanel)
				{
					RulePanel panel = e.Node.Parent.Tag as RulePanel;
					if (panel == null) return;
					panel.RuleGroup = e.Node.Tag as RuleGroup;
					_MainContainer.Control = e.Node.Parent.Tag as Control;
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}
		#region Designer stuff
		/// <summary>
		/// The menu texts set by the designer are replaced at construction by
		/// DalsavioLoadComponent. menuItemEnabledDisabled gets its text each time the group menu
		/// opens.
		/// </summary>
		private MenuItem menuItemCopy;
		private MenuItem menuItemEnabledDisabled;
		private MenuItem menuItem1;
		private MenuItem menuItemGroupRename;
		private MenuItem menuItemGroupRemove;
		private ContextMenu contextMenuGroup;
		private ContextMenu contextMenuFirewall;
		private MenuItem menuItemAddGroup;
		private MenuItem menuItem3;
		private MenuItem menuItemCopyAllGroup;
		private MenuItem menuItemPaste;
		private MenuItem menuItem4;
		private MenuItem menuItemRemoveGroups;
		private IContainer components;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			this.contextMenuGroup = new System.Windows.Forms.ContextMenu();
			this.menuItemCopy = new System.Windows.Forms.MenuItem();
			this.menuItemEnabledDisabled = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItemGroupRename = new System.Windows.Forms.MenuItem();
			this.menuItemGroupRemove = new System.Windows.Forms.MenuItem();
			this.contextMenuFirewall = new System.Windows.Forms.ContextMenu();
			this.menuItemAddGroup = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItemCopyAllGroup = new System.Windows.Forms.MenuItem();
			this.menuItemPaste = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItemRemoveGroups = new System.Windows.Forms.MenuItem();
			this.toolBarExButtonCheck.Bounds = new System.Drawing.Rectangle(0, 0, 137, 19);
			this.toolBarExButtonUndo.Bounds = new System.Drawing.Rectangle(393, 0, 124, 19);
			this._MainContainer.Name = "_MainContainer";
			this.treeView1.Name = "treeView1";
			this.treeView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView1_KeyDown);
			this.treeView1.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView1_AfterLabelEdit);
			this.treeView1.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView1_BeforeLabelEdit);
			// 
			// contextMenuGroup
			// 
			this.contextMenuGroup.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCopy,
            this.menuItemEnabledDisabled,
            this.menuItem1,
            this.menuItemGroupRename,
            this.menuItemGroupRemove});
			this.contextMenuGroup.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.contextMenuGroup.Popup += new System.EventHandler(this.contextMenuGroup_Popup);
			// 
			// menuItemCopy
			// 
			this.menuItemCopy.Index = 0;
			this.menuItemCopy.Text = "&Copy";
			this.menuItemCopy.Click += new System.EventHandler(this.menuItemCopy_Click);
			// 
			// menuItemEnabledDisabled
			// 
			this.menuItemEnabledDisabled.Index = 1;
			this.menuItemEnabledDisabled.Text = "&Disabled";
			this.menuItemEnabledDisabled.Click += new System.EventHandler(this.menuItemEnabledDisabled_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 2;
			this.menuItem1.Text = "-";
			// 
			// menuItemGroupRename
			// 
			this.menuItemGroupRename.Index = 3;
			this.menuItemGroupRename.Text = "&Rename";
			this.menuItemGroupRename.Click += new System.EventHandler(this.menuItemGroupRename_Click);
			// 
			// menuItemGroupRemove
			// 
			this.menuItemGroupRemove.Index = 4;
			this.menuItemGroupRemove.Text = "R&emove";
			this.menuItemGroupRemove.Click += new System.EventHandler(this.menuItemGroupRemove_Click);
			// 
			// contextMenuFirewall
			// 
			this.contextMenuFirewall.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemAddGroup,
            this.menuItem3,
            this.menuItemCopyAllGroup,
            this.menuItemPaste,
            this.menuItem4,
            this.menuItemRemoveGroups});
			this.contextMenuFirewall.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.contextMenuFirewall.Popup += new System.EventHandler(this.contextMenuFirewall_Popup);
			// 
			// menuItemAddGroup
			// 
			this.menuItemAddGroup.Index = 0;
			this.menuItemAddGroup.Text = "Add Group";
			this.menuItemAddGroup.Click += new System.EventHandler(this.menuItemAddGroup_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 1;
			this.menuItem3.Text = "-";
			// 
			// menuItemCopyAllGroup
			// 
			this.menuItemCopyAllGroup.Index = 2;
			this.menuItemCopyAllGroup.Text = "&Copy All Group";
			this.menuItemCopyAllGroup.Click += new System.EventHandler(this.menuItemCopy_Click);
			// 
			// menuItemPaste
			// 
			this.menuItemPaste.Index = 3;
			this.menuItemPaste.Text = "&Paste Group";
			this.menuItemPaste.Click += new System.EventHandler(this.menuItemPaste_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 4;
			this.menuItem4.Text = "-";
			// 
			// menuItemRemoveGroups
			// 
			this.menuItemRemoveGroups.Index = 5;
			this.menuItemRemoveGroups.Text = "Remove All Group(s)";
			this.menuItemRemoveGroups.Click += new System.EventHandler(this.menuItemRemoveGroups_Click);
			// 
			// PolicyAdvancedManagerMainPanel
			// 
			this.Name = "PolicyAdvancedManagerMainPanel";
		}
		#endregion
		/// <summary>
		/// Set only by renameGroup just before BeginEdit. BeforeLabelEdit cancels any edit without
		/// it, so a label can't be edited by clicking the node.
		/// </summary>
		private bool _isedit;

		/// <summary>
		/// Shortcuts act only while the policy is outted. Delete, F2 and F4 call the same paths as
		/// Remove, Rename and Add Group, with null event args.
		/// </summary>
		private void treeView1_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (Policy.DBState != skEntity.eDBState.OUTED)
					return;
				if (e.KeyData == Keys.Delete)
					this.menuItemGroupRemove_Click(sender, null);
				if (e.KeyData == Keys.F2)
					renameGroup();
				if (e.KeyData == Keys.F4)
					this.menuItemAddGroup_Click(sender, null);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		private void treeView1_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			try
			{
				if (!_isedit || Policy.DBState != skEntity.eDBState.OUTED) e.CancelEdit = true;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		/// <summary>
		/// Clears _isedit first so the next edit needs renameGroup again. The edit is cancelled for
		/// an empty label, a node that isn't a group, the default group, or a trimmed label equal
		/// to the default name. For example, "  Web  " sets rg.Name to "Web".
		/// </summary>
		private void treeView1_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			try
			{
				_isedit = false;
				if (e == null)
					return;
				if (e.Node == null)
					e.CancelEdit = true;
				if (string.IsNullOrEmpty(e.Label))
				{
					e.CancelEdit = true;
					return;
				}
				TreeNode selectednode = treeView1.SelectedNode;
				if (selectednode == null || selectednode.Tag == null || (!(selectednode.Tag is RuleGroup)))
				{
					e.CancelEdit = true;
					return;
				}
				RuleGroup rg = selectednode.Tag as RuleGroup;
				if (rg == null || rg.Name.Equals(RuleGroup.DefaultGroupName))
				{
					e.CancelEdit = true;
					return;
				}
				if (!(e.CancelEdit) && !e.Label.Trim().Equals(RuleGroup.DefaultGroupName))
				{
					rg.Name = e.Label.Trim();
					// If the RuleGroup's Name setter does not keep the trimmed label, the node's
					// text is reverted.
					if (rg.Name != e.Label.Trim())
						e.CancelEdit = true;
				}
				else
				{
					e.CancelEdit = true;
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		/// <summary>
		/// All three items start disabled and stay so unless an outted policy has a group node
		/// selected. The default group can be enabled or disabled but not renamed or removed.
		/// </summary>
		private void contextMenuGroup_Popup(object sender, EventArgs e)
		{
			try
			{
				menuItemEnabledDisabled.Enabled = false;
				menuItemGroupRename.Enabled = false;
				menuItemGroupRemove.Enabled = false;
				
				if (Policy.DBState != skEntity.eDBState.OUTED)
					return;
				TreeNode node = treeView1.SelectedNode;
				if (node == null)
					return;
				if (node.Tag == null)
					return;
				if (!(node.Tag is RuleGroup))
					return;
				RuleGroup rg = node.Tag as RuleGroup;
				if (rg == null)
					return;
				// The item offers the opposite of the current state: an enabled group shows the
				// disable text.
				this.menuItemEnabledDisabled.Text = DalsaVio._Localization.Messages.GetString(rg.State == eState.Enabled ? DalsaVio._Localization.Messages.GetString("__g_m_disable__") : DalsaVio._Localization.Messages.GetString("__g_m_enable__"));
				node.ForeColor = rg.GetStateColor();
				if (rg.Name != RuleGroup.DefaultGroupName)
				{
					menuItemGroupRename.Enabled = true;
					menuItemGroupRemove.Enabled = true;
				}
				menuItemEnabledDisabled.Enabled = true;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		/// <summary>
		/// Outside an outted policy or a wizard node, every item and separator is hidden rather
		/// than disabled.
		/// </summary>
		private void contextMenuFirewall_Popup(object sender, EventArgs e)
		{
			try
			{
				TreeNode node = treeView1.SelectedNode;
				
				if (Policy.DBState != skEntity.eDBState.OUTED || node == null || node.Tag == null || !(node.Tag is RulePanel))
				{
					menuItemAddGroup.Visible = false;
					menuItemCopyAllGroup.Visible = false;
					menuItemPaste.Visible = false;
					menuItemRemoveGroups.Visible = false;
					menuItem3.Visible = false;
					menuItem4.Visible = false;
					return;
				}
				
				menuItemAddGroup.Visible = true;
				menuItemCopyAllGroup.Visible = true;
				menuItemPaste.Visible = true;
				menuItemRemoveGroups.Visible = true;
				menuItem3.Visible = true;
				menuItem4.Visible = true;
				menuItemAddGroup.Enabled = false;
				menuItemRemoveGroups.Enabled = false;
				RulePanel rp = node.Tag as RulePanel;
				if (rp == null)
					return;
				
				// Remove All is offered only with more than one child node, so with a single group
				// node it stays disabled.
				if (node.Nodes.Count > 1)
					menuItemRemoveGroups.Enabled = true;
				menuItemAddGroup.Enabled = true;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}
		private void menuItemGroupRename_Click(object sender, EventArgs e)
		{
			try
			{
				renameGroup();
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}
		/// <summary>
		/// Asks for confirmation, then removes the tree node only when RemoveGroup reports success,
		/// so tree and panel stay in step.
		/// </summary>
		private void menuItemGroupRemove_Click(object sender, EventArgs e)
		{
			try
			{
				TreeNode selectednode = treeView1.SelectedNode;
				if (selectednode == null)
					return;
				if (selectednode.Tag == null)
					return;
				if (!(selectednode.Tag is RuleGroup))
					return;
				RuleGroup rg = selectednode.Tag as RuleGroup;
				if (rg == null)
					return;
				TreeNode parent = selectednode.Parent;
				if (parent == null || parent.Nodes == null)
					return;
				if (parent.Tag == null)
					return;
				if (!(parent.Tag is RulePanel))
					return;
				RulePanel rulepanel = parent.Tag as RulePanel;
				if (rulepanel == null)
					return;
				if (MessageBoxes.ShowQuestionYesNo(this, DalsaVio._Localization.Messages.GetString("Remove selected item(s) ?")) != DialogResult.Yes)
					return;
				if (rulepanel.RemoveGroup(rg))
				{
					parent.Nodes.Remove(selectednode);
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}
		/// <summary>
		/// Toggles the state of the selected group: Disabled becomes Enabled, and any other state
		/// becomes Disabled. The node colour is refreshed.
		/// </summary>
		private void menuItemEnabledDisabled_Click(object sender, EventArgs e)
		{
			try
			{
				TreeNode selectednode = treeView1.SelectedNode;
				if (selectednode == null)
					return;
				if (selectednode.Tag == null)
					return;
				if (!(selectednode.Tag is RuleGroup))
					return;
				RuleGroup rg = selectednode.Tag as RuleGroup;
				if (rg == null)
					return;
				TreeNode parent = selectednode.Parent;
				if (parent == null || parent.Nodes == null)
					return;
				if (parent.Tag == null)
					return;
				if (!(parent.Tag is RulePanel))
					return;
				RulePanel rulepanel = parent.Tag as RulePanel;
				if (rulepanel == null)
					return;
				if (rg.State == eState.Disabled)
				{
					rg.State = eState.Enabled;

				}
				else
				{
					rg.State = eState.Disabled;
				}
				selectednode.ForeColor = rg.GetStateColor();
				// Assigning RuleGroup to itself runs the panel's setter again with the changed
				// group.
				rulepanel.RuleGroup = rulepanel.RuleGroup;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}
		/// <summary>
		/// The new group's node comes from the rebuild, not from this method.
		/// </summary>
		private void menuItemAddGroup_Click(object sender, EventArgs e)
		{
			try
			{
				TreeNode node = treeView1.SelectedNode;
				if (node == null)
					return;
				if (node.Tag == null)
					return;
				if (!(node.Tag is RulePanel))
					return;
				RulePanel rp = node.Tag as RulePanel;
				if (rp == null)
					return;
				rp.AddGroup();
				Policy = Policy;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		/// <summary>
		/// The child nodes are copied into a list first, because removing them from node.Nodes
		/// while iterating that same collection would disturb the enumeration.
		/// </summary>
		private void menuItemRemoveGroups_Click(object sender, EventArgs e)
		{
			try
			{
				TreeNode node = treeView1.SelectedNode;
				if (node == null || node.Nodes == null)
					return;
				if (node.Tag == null)
					return;
				if (!(node.Tag is RulePanel))
					return;
				RulePanel rp = node.Tag as RulePanel;
				if (rp == null)
					return;
				if (MessageBoxes.ShowQuestionYesNo(this, DalsaVio._Localization.Messages.GetString("Remove selected item(s) ?")) != DialogResult.Yes)
					return;
				List<TreeNode> list = new List<TreeNode>();
				foreach (TreeNode item in node.Nodes)
				{
					list.Add(item);
				}
				foreach (TreeNode item in list)
				{
					// A failure on one group is swallowed so the remaining groups are still
					// removed. RemoveGroup's result is not checked here, unlike in single removal.
					try
					{
						rp.RemoveGroup(item.Tag as RuleGroup);
						node.Nodes.Remove(item);
					}
					catch (Exception) { }

				}
				// The tree is rebuilt afterwards, so nodes left behind by a failed removal come
				// back if their group still exists.
				Policy = Policy;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}
		/// <summary>
		/// Does nothing for the default group or when nothing is selected, and _isedit then stays
		/// false.
		/// </summary>
		private void renameGroup()
		{
			try
			{
				_isedit = false;
				RuleGroup rulegroup = null;
				if (treeView1 == null || treeView1.SelectedNode == null) return;
				if (treeView1.SelectedNode.Tag is RuleGroup)
					rulegroup = treeView1.SelectedNode.Tag as RuleGroup;
				if (rulegroup == null || rulegroup.Name.Equals(RuleGroup.DefaultGroupName))
					return;
				_isedit = true;
				treeView1.SelectedNode.BeginEdit();
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}
		/// <summary>
		/// Shared by Copy and Copy All Group. Comparing sender with menuItemCopyAllGroup picks
		/// whether all groups are copied. The source is the panel currently shown in
		/// _MainContainer, not the tree node.
		/// </summary>
		private void menuItemCopy_Click(object sender, EventArgs e)
		{
			try
			{
				RulePanel rulepanel = null;
				rulepanel = _MainContainer.Control as RulePanel;
				if (rulepanel == null) return;
				rulepanel.CopyGroup(menuItemCopyAllGroup == sender);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}
		/// <summary>
		/// The paste target is the selected wizard node's panel. The tree is then rebuilt through
		/// the Policy self-assignment so the pasted groups appear.
		/// </summary>
		private void menuItemPaste_Click(object sender, EventArgs e)
		{
			try
			{
				RulePanel rulepanel = null;
				if (treeView1 == null || treeView1.SelectedNode == null) return;
				if (treeView1.SelectedNode.Tag is RulePanel)
					rulepanel = treeView1.SelectedNode.Tag as RulePanel;
				if (rulepanel == null) return;
				rulepanel.PasteGroup();
				Policy = Policy;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}
	}
}
