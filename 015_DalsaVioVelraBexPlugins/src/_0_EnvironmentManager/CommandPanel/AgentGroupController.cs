/*
 * Shows one agent group as a tree node and routes its context menu, detail panel, label editing
 * and GPO drag-and-drop to the AgentGroup, InternalDirectory and GpoLink services. Create stores
 * the object in _currentAgentGroup and builds the node. Every later command acts on that field, so
 * the last value assigned through Current decides which group is affected. Most actions first call
 * InternalDirectory.RefreshAndGetIsUpdatePermitted, then call a service method. They log the
 * service's last error on failure and refresh the selected node through NodeAccessor on success.
 */
namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using DalsaVio;
	using DalsaVio._Controls;
	using DalsaVio.VelraBex;
	using DalsaVio._Localization;
	using DalsaVio._Resources;
	using DalsaVio._Utils;
	using DalsaVio.VelraBex.Types.CommonConfiguration;
	using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
	using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.AgentGroupPanel;
	using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.GPOLinks;
	using DalsaVio.VelraBex.Services;
	using DalsaVio.VelraBex.Types;
	using DalsaVio.Utils.FileDialog;

	/// <summary>
	/// AgentGroupController
	/// </summary>
	public class AgentGroupController : SkyUserControl, IController, IEditable, IRenamable, IDeletable, IGpoDropable
	{
		#region Fields
		/// <summary>
		/// Static, so the index stored by SetupImages is shared by all instances and given to every
		/// node that Create builds.
		/// </summary>
		private static int _agentGroupImageIndex;

		/// <summary>
		/// The group every command acts on; assigning anything other than an SKAgentGroup through
		/// Current leaves it null.
		/// </summary>
		private SKAgentGroup _currentAgentGroup;
		#endregion

		#region DalsaVio.Designer Variables
		/// <summary>
		/// Given to each node built by Create; Menu_Popup recomputes the visibility and enabled
		/// state of its items each time it opens.
		/// </summary>
		internal ContextMenu Menu;

		private MenuItem menuItemDelete;

		private MenuItem menuItemRollBack;

		private MenuItem menuItemRename;

		private MenuItem menuItemSeparator2;

		private MenuItem menuItemRefresh;

		private MenuItem menuItemCheckOut;

		private MenuItem menuItemCheckIn;

		private MenuItem menuItemSeparator;

		private MenuItem menuItemDuplicate;

		private IContainer components = null;
		#endregion

		#region Constructors
		/// <summary>Constructs a new AgentGroupController</summary>
		public AgentGroupController()
		{
			this.InitializeComponent();
			// Runs after InitializeComponent so the placeholder texts set by the designer are
			// overwritten with localized strings.
			this.DalsavioLoadComponent();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Built on the first DisplayDetails call and reused afterwards; set to null when the group
		/// is not found, so the next display builds a fresh panel.
		/// </summary>
		private AgentGroupMainPanel Panel { get; set; }
		#endregion

		#region DalsaVio.Designer Methods
		private void DalsavioLoadComponent()
		{
			menuItemRename.Text = Messages.GetString("__g_m_rename__", true);
			menuItemDelete.Text = Messages.GetString("__g_m_delete__", true);
			menuItemRollBack.Text = Messages.GetString("__g_m_undo__", true);
			menuItemRefresh.Text = Messages.GetString("__g_m_refresh__", true);
			menuItemCheckIn.Text = Messages.GetString("__g_m_checkin__", true);
			menuItemCheckOut.Text = Messages.GetString("__g_m_checkout__", true);
			menuItemDuplicate.Text = Messages.GetString("__g_m_duplicate__", true);
		}

		/// <summary>Allows the error message to be captured from the service.</summary>
		private void LogAgentGroupServiceError()
		{
			// The service reports failures through static LastErrorMessage and LastErrorSeverity;
			// nothing is logged when the message is null or empty.
			if (!string.IsNullOrEmpty(AgentGroup.LastErrorMessage))
			{
				Logger.Instance.LogUserMessage(AgentGroup.LastErrorMessage, AgentGroup.LastErrorSeverity);
			}
		}
		#endregion

		#region Implementation interface IController
		public object Current
		{
			get { return _currentAgentGroup; }
			// The as cast turns a value of any other type into null instead of throwing, and
			// Create then rejects it.
			set { _currentAgentGroup = (value as SKAgentGroup); }
		}

		public INodeAccessor NodeAccessor
		{
			get;
			set;
		}

		/// <summary>
		///   Create a node that represents the object provided in argument. This method is typically
		///   used to create nodes in a <see cref="System.Windows.Forms.TreeView" />.
		/// </summary>
		/// <returns><see cref="SKAgentGroup" /> node</returns>
		public TreeNodeBase Create(object obj)
		{
			// Save.
			Current = obj;

			// Check.
			if ((Current == null) || (_currentAgentGroup == null)) throw new ArgumentException("obj");

			// Create.
			return NodeAccessor.CreateNode(_currentAgentGroup.Name, _currentAgentGroup.Guid.ToString(), _agentGroupImageIndex, this, _currentAgentGroup, this.Menu, FilterState.NotFiltered, false);
		}

		/// <summary>
		/// Does nothing, so no child nodes are added under an agent group node.
		/// </summary>
		public void RequestNodes(TreeNodeBase parentNode)
		{
			// Skip.
		}

		public Properties GetProperties()
		{
			// Needs a bound group, otherwise this throws NullReferenceException; Version is
			// formatted with the invariant culture so the text does not change with the user's
			// locale.
			return new Properties
			{
				Created = _currentAgentGroup.CreateDate,
				Updated = _currentAgentGroup.UpdateDate,
				Version = _currentAgentGroup.Version.ToString(System.Globalization.CultureInfo.InvariantCulture),
				Name = _currentAgentGroup.Name
			};
		}

		public void DisplayDetails(TreeNodeBase currentNode, DalsaVio._Controls.GroupBox parentContainer)
		{
			// Binds the internal directory controller to this group's directory first, so that
			// binding is updated even when the group turns out not to exist.
			ControllerFactory.GetInstance<InternalDirectoryController>().Current = InternalDirectory.GetInternalDirectory(_currentAgentGroup);

			// A group missing from the database gets an empty panel, and the cached panel is
			// dropped.
			if (_currentAgentGroup.DBState == EDBState.NotFound)
			{
				this.Panel = null;
				parentContainer.Control = new EmptyVelraBexPanel();
				return;
			}

			if (this.Panel == null)
			{
				this.Panel = new AgentGroupMainPanel(this);
			}

			Panel.AgentGroup = _currentAgentGroup;

			if (parentContainer != null)
			{
				// The panel is only assigned when a different control is shown, so redisplaying
				// the same group keeps the existing control in place.
				if (parentContainer.Control != Panel)
				{
					parentContainer.Control = Panel;
				}

				parentContainer.Image = Shared.environment_agent_group;

				// The full path is used as the label only while the node belongs to a tree view.
				if (currentNode.TreeView != null)
				{
					parentContainer.Label = currentNode.FullPath;
				}
			}
		}

		public void SetupImages(ImageList imageList)
		{
			_agentGroupImageIndex = Utils.AddResourceImage(imageList, "environment_agent_group");
		}
		#endregion

		#region Implementation interface IEditable
		/// <summary>
		/// Reads the bound group directly, so this throws when no group is bound.
		/// </summary>
		public EDBState State { get { return _currentAgentGroup.DBState; } }

		public string DisplayName
		{
			get
			{
				if (_currentAgentGroup == null)
				{
					return string.Empty;
				}
				else if (!AgentGroup.IsLocked(_currentAgentGroup))
				{
					// An unlocked group shows Name; a locked one shows LockedName instead.
					return _currentAgentGroup.Name;
				}
				else
				{
					return _currentAgentGroup.LockedName;
				}
			}
		}

		public void UpdateState()
		{
			// Every state except New is reloaded from the database; a New group keeps its
			// in-memory values.
			if (_currentAgentGroup.DBState != EDBState.New)
			{
				AgentGroup.RefreshFromDatabase(_currentAgentGroup);
			}
		}
		#endregion

		#region Implementation interface IDeletable
		public void Delete()
		{
			// Check.
			if ((_currentAgentGroup == null) || (NodeAccessor.SelectedNode == null) || !InternalDirectory.RefreshAndGetIsUpdatePermitted() || !AgentGroup.CanDelete(_currentAgentGroup, true)) return;

			// Prompt.
			if (MessageBoxes.ShowQuestionOKCancel(this, "Remove selected item(s) ?") != DialogResult.OK)
			{
				return;
			}

			// End edit.
			if (NodeAccessor.SelectedNode.IsEditing)
			{
				// EndEdit(true) discards a pending label edit before the node is removed.
				NodeAccessor.SelectedNode.EndEdit(true);
			}

			// Delete using service.
			if (AgentGroup.Delete(_currentAgentGroup, true, true))
			{
				// The null-conditional call means the node stays in the tree if no
				// InternalDirectoryController instance exists, even though the service deleted the
				// group.
				ControllerFactory.GetInstance<InternalDirectoryController>()?.RemoveAgentGroupNode(NodeAccessor.SelectedNode);
			}
			else
			{
				this.LogAgentGroupServiceError();
			}
		}
		#endregion

		#region Implementation interface IRenamable
		public void BeforeRename(NodeLabelEditEventArgs e)
		{
			// Cancels label editing before it starts when no group is bound, updates are not
			// permitted or CanRename rejects the group.
			e.CancelEdit = (_currentAgentGroup == null) || !InternalDirectory.RefreshAndGetIsUpdatePermitted() || !AgentGroup.CanRename(_currentAgentGroup, false);
		}

		/// <summary>
		/// CancelEdit starts as true, so the tree keeps the old label on every early return. It is
		/// set to false only after the service rename succeeds and the node is updated, which lets
		/// the tree accept e.Label.
		/// </summary>
		public void Rename(NodeLabelEditEventArgs e)
		{
			// Skip.
			e.CancelEdit = true;

			// Check.
			if ((_currentAgentGroup == null) || !InternalDirectory.RefreshAndGetIsUpdatePermitted()) return;

			// Update using service.
			if (!AgentGroup.Rename(_currentAgentGroup, e.Label))
			{
				LogAgentGroupServiceError();
				return;
			}
			NodeAccessor.UpdateNode(e.Node as TreeNodeBase, true, true);
			e.CancelEdit = false;
		}
		#endregion

		#region Implementation interface IEditable
		public void RollBack()
		{
			// Only an administrator acting on a Locked group is asked to confirm breaking the
			// lock, with the group name and lock owner shown; answering No aborts. All other cases
			// go straight to Checkin.
			if ((_currentAgentGroup.DBState == EDBState.Locked) && Core.Instance.Permissions.IsPermitted(EPermission.Rights_Administration))
			{
				// Ask confirmation.
				if (MessageBoxes.ShowWarningYesNo(this, Messages.FormatString("__g_agent_group_confirm_break_lock__", _currentAgentGroup.Name, _currentAgentGroup.LockOwner)) != DialogResult.Yes) return;
			}

			// Check-in.
			if (!AgentGroup.Checkin(_currentAgentGroup, false))
			{
				this.LogAgentGroupServiceError();
				return;
			}

			NodeAccessor.UpdateNode(NodeAccessor.SelectedNode, true, true);
		}
		#endregion

		#region Implemetation interface IGpoDropable
		internal GPODragData GetGPODragData(IDataObject dataObject)
		{
			// Returns null when there is no data object or it carries no GPODragData payload.
			if (dataObject == null || !dataObject.GetDataPresent(typeof(GPODragData)))
			{
				return null;
			}
			return dataObject.GetData(typeof(GPODragData)) as GPODragData;
		}

		internal SKAgentGroup GetAgentGroupFromNode(TreeNode node)
		{
			if (node == null)
			{
				return null;
			}
			// Only nodes whose tag is a NodeTag wrapping an SKAgentGroup yield a group; everything
			// else gives null.
			NodeTag tag = node.Tag as NodeTag;
			if (tag == null)
			{
				return null;
			}
			return tag.Object as SKAgentGroup;
		}

		/// <summary>
		/// Checks in order a GPO payload, a group on the node, a valid group (non-empty Guid and
		/// Kind AgentGroup), a current environment with the permission for the GPO's type, and a
		/// type other than ServerConfiguration. The first failing check returns false and logs a
		/// critical message only when displayLogMessage is true.
		/// </summary>
		public bool CanDropGpo(IDataObject dataObject, TreeNode node, bool displayLogMessage = false)
		{
			GPODragData gpoDragData = GetGPODragData(dataObject);
			if (gpoDragData == null || gpoDragData.Gpo == null)
			{
				return false;
			}

			SKAgentGroup group = GetAgentGroupFromNode(node);
			if (group == null)
			{
				return false;
			}

			if (group.Guid == Guid.Empty || group.Kind != ELinkTargetKind.AgentGroup)
			{
				if (displayLogMessage)
				{
					Logger.Instance.LogUserMessage(Messages.GetString("__g_link_failed_entry_not_valid__", true), eMessageSeverity.Critical);
				}
				return false;
			}

			// The required permission depends on the dragged GPO's type, mapped through
			// GpoLink.GpoTypeToPermission.
			if (Core.Instance.CurrentEnvironment == null || !Core.Instance.Permissions.IsPermitted(GpoLink.GpoTypeToPermission(gpoDragData.Gpo.GpoType)))
			{
				if (displayLogMessage)
				{
					Logger.Instance.LogUserMessage(Messages.GetString("__g_link_denied__", true), eMessageSeverity.Critical);
				}
				return false;
			}

			if (gpoDragData.Gpo.GpoType == Types.GpoType.ServerConfiguration)
			{
				if (displayLogMessage)
				{
					Logger.Instance.LogUserMessage(Messages.GetString("__g_create_servergpo_link_denied__", true), eMessageSeverity.Critical);
				}
				return false;
			}

			return true;
		}

		/// <summary>
		/// Repeats only the payload and node checks, so the validity, permission and
		/// ServerConfiguration checks apply only when the caller has run CanDropGpo first.
		/// </summary>
		public bool DropGpo(IDataObject dataObject, TreeNode node)
		{
			GPODragData gpoDragData = GetGPODragData(dataObject);
			if (gpoDragData == null || gpoDragData.Gpo == null)
			{
				return false;
			}

			SKAgentGroup group = GetAgentGroupFromNode(node);
			if (group == null)
			{
				return false;
			}

			// The result of CreateGpoLink is returned unchanged, so a service failure surfaces as
			// false.
			return GpoLink.CreateGpoLink(group, gpoDragData.Gpo, 0, SKDefinedGuids.TrueTest, EGpoSpecialAttributes.None);
		}
		#endregion

		#region Events
		private void Menu_Popup(object sender, EventArgs e)
		{
			// Refreshes the group from the database first, so the lock and Can* checks below see
			// its current state.
			UpdateState();

			bool isUpdatePermitted = InternalDirectory.RefreshAndGetIsUpdatePermitted();
			// Without update permission every item except Refresh is hidden.
			this.menuItemRename.Visible = isUpdatePermitted;
			menuItemDelete.Visible = isUpdatePermitted;
			menuItemSeparator.Visible = isUpdatePermitted;
			menuItemRollBack.Visible = isUpdatePermitted;
			menuItemSeparator2.Visible = isUpdatePermitted;
			menuItemCheckIn.Visible = isUpdatePermitted;
			menuItemCheckOut.Visible = isUpdatePermitted;
			menuItemDuplicate.Visible = isUpdatePermitted;

			if (!isUpdatePermitted)
			{
				return;
			}

			if (AgentGroup.IsLocked(_currentAgentGroup) || AgentGroup.IsNotFound(_currentAgentGroup))
			{
				// A locked or missing group disables everything except Undo, which stays enabled
				// only for administrators, who may break the lock.
				bool canBreakLock = Core.Instance.Permissions.IsPermitted(EPermission.Rights_Administration);
				menuItemRename.Enabled = false;
				menuItemDelete.Enabled = false;
				menuItemRollBack.Enabled = canBreakLock;
				menuItemCheckIn.Enabled = false;
				menuItemCheckOut.Enabled = false;
				menuItemDuplicate.Enabled = false;
			}
			else
			{
				menuItemRename.Enabled = AgentGroup.CanRename(_currentAgentGroup, false);
				menuItemDelete.Enabled = AgentGroup.CanDelete(_currentAgentGroup, false);
				// Check-in and Undo share the CanCheckIn result, and Duplicate follows Check-out.
				menuItemCheckIn.Enabled = menuItemRollBack.Enabled = AgentGroup.CanCheckIn(_currentAgentGroup, false);
				menuItemCheckOut.Enabled = AgentGroup.CanCheckOut(_currentAgentGroup, false);
				menuItemDuplicate.Enabled = menuItemCheckOut.Enabled;
			}
		}

		private void menuItemRename_Click(object sender, EventArgs e)
		{
			// Does nothing unless both a node accessor and a selected node exist.
			if ((NodeAccessor != null) && (NodeAccessor.SelectedNode != null))
			{
				NodeAccessor.SelectedNode.BeginEdit();
			}
		}

		private void menuItemDelete_Click(object sender, EventArgs e)
		{
			Delete();
		}

		private void menuItemRollBack_Click(object sender, EventArgs e)
		{
			RollBack();
		}

		private void menuItemRefresh_Click(object sender, EventArgs e)
		{
			NodeAccessor.Refresh();
		}

		/// <summary>
		/// Manage interactions from the navigation panel
		/// </summary>
		private void menuItemCheckOut_Click(object sender, EventArgs e)
		{
			AgentGroupCheckOut(true);
		}

		private void menuItemCheckIn_Click(object sender, EventArgs e)
		{
			AgentGroupCheckIn(true);
		}

		/// <summary>
		/// Toggles the group: a New group is checked in and any other group is checked out, without
		/// logging failures. The selected node is then updated again whatever the result.
		/// </summary>
		public void AgentGroupCheckInOrOut()
		{
			if (_currentAgentGroup == null)
			{
				return;
			}
			// A group checked out by this user (New) is checked in; any other group is checked out.
			if (_currentAgentGroup.DBState == EDBState.New)
			{
				AgentGroupCheckIn(false);
			}
			else
			{
				AgentGroupCheckOut(false);
			}
			NodeAccessor.UpdateNode(NodeAccessor.SelectedNode, true, true);
		}

		/// <summary>
		/// Returns true only when a group is bound, updates are permitted and Checkout succeeds.
		/// The log flag only controls whether a service error is written.
		/// </summary>
		public bool AgentGroupCheckOut(bool log = true)
		{
			if (_currentAgentGroup == null || !InternalDirectory.RefreshAndGetIsUpdatePermitted())
			{
				return false;
			}
			if (!AgentGroup.Checkout(_currentAgentGroup))
			{
				if (log)
				{
					LogAgentGroupServiceError();
				}
				return false;
			}
			NodeAccessor.UpdateNode(NodeAccessor.SelectedNode, true, true);
			return true;
		}

		/// <summary>
		/// Same flow as AgentGroupCheckOut, but calls Checkin with true.
		/// </summary>
		public bool AgentGroupCheckIn(bool log = true)
		{
			if (_currentAgentGroup == null || !InternalDirectory.RefreshAndGetIsUpdatePermitted())
			{
				return false;
			}
			if (!AgentGroup.Checkin(_currentAgentGroup, true))
			{
				if (log)
				{
					LogAgentGroupServiceError();
				}
				return false;
			}
			NodeAccessor.UpdateNode(NodeAccessor.SelectedNode, true, true);
			return true;
		}

		public void AgentGroupImport()
		{
			try
			{
				using (OpenFileDialog oFdlg = FileDialogFactory.CreateOpenFileDialog())
				{
					// The localized filter string is a format whose placeholder receives the
					// "scec" extension.
					oFdlg.Filter = string.Format(Messages.GetString("__all_files|(*.*)__", true), "scec");

					if (oFdlg.ShowDialog(this) != DialogResult.Cancel)
					{
						// BeginImport and EndImport bracket the load; EndImport also runs when
						// LoadConfiguration returns false.
						_currentAgentGroup.BeginImport();
						if (!XmlUtils.LoadConfiguration(_currentAgentGroup, oFdlg.FileName, (XmlGenerableEvent)null))
						{
							Logger.Instance.LogUserMessage(Messages.GetString("__g_data_import_failed__"), eMessageSeverity.Critical);
						}
						_currentAgentGroup.EndImport();
					}
				}

				// Refresh.
				NodeAccessor.Refresh();
			}
			catch (FormatException fsEx)
			{
				// The exception message is used as the localization key for the logged text.
				Logger.Instance.LogUserMessage(Messages.GetString(fsEx.Message, true), eMessageSeverity.Bug);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Durable, false);
			}
		}

		public void AgentGroupExport()
		{
			try
			{
				using (SaveFileDialog dialog = FileDialogFactory.CreateSaveFileDialog())
				{
					// Proposes a file name derived from the group through CleanNameFS with the
					// "scec" extension.
					dialog.FileName = _currentAgentGroup.CleanNameFS("scec");
					dialog.Filter = string.Format(Messages.GetString("__all_files|(*.*)__", true), "scec");

					if (dialog.ShowDialog(this) != DialogResult.Cancel)
					{
						XmlUtils.SaveConfiguration(_currentAgentGroup, dialog.FileName);
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Durable, false);
			}
		}

		private void menuItemDuplicate_Click(object sender, EventArgs e)
		{
			// Duplication is delegated to InternalDirectoryController; the tree refresh runs even
			// when no instance exists.
			ControllerFactory.GetInstance<InternalDirectoryController>()?.DuplicateAgentGroup(_currentAgentGroup, false);
			NodeAccessor.Refresh();
		}
		#endregion

		#region DalsaVio.Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		///   Required method for Designer support - do not modify the contents of this method with the
		///   code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Menu = new System.Windows.Forms.ContextMenu();
			this.menuItemRename = new System.Windows.Forms.MenuItem();
			this.menuItemDelete = new System.Windows.Forms.MenuItem();
			this.menuItemSeparator = new System.Windows.Forms.MenuItem();
			this.menuItemCheckOut = new System.Windows.Forms.MenuItem();
			this.menuItemCheckIn = new System.Windows.Forms.MenuItem();
			this.menuItemRollBack = new System.Windows.Forms.MenuItem();
			this.menuItemDuplicate = new System.Windows.Forms.MenuItem();
			this.menuItemSeparator2 = new System.Windows.Forms.MenuItem();
			this.menuItemRefresh = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// Menu
			// 
			this.Menu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				 this.menuItemCheckOut,
																				 this.menuItemCheckIn,
																				 this.menuItemRollBack,
																				 this.menuItemSeparator,
																				 this.menuItemRename,
																				 this.menuItemDuplicate,
																				 this.menuItemDelete,
																				 this.menuItemSeparator2,
																				 this.menuItemRefresh});
			this.Menu.Popup += new System.EventHandler(this.Menu_Popup);
			// 
			// menuItemRename
			// 
			this.menuItemRename.Index = 4;
			this.menuItemRename.Shortcut = System.Windows.Forms.Shortcut.F2;
			this.menuItemRename.Text = "__g_m_rename__";
			this.menuItemRename.Click += new System.EventHandler(this.menuItemRename_Click);
			// 
			// menuItemDelete
			// 
			this.menuItemDelete.Index = 6;
			this.menuItemDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.menuItemDelete.Text = "__g_m_delete__";
			this.menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);
			// 
			// menuItemSeparator
			// 
			this.menuItemSeparator.Index = 3;
			this.menuItemSeparator.Text = "-";
			// 
			// menuItemCheckOut
			// 
			this.menuItemCheckOut.Index = 0;
			this.menuItemCheckOut.Text = "__g_m_checkout__";
			this.menuItemCheckOut.Click += new System.EventHandler(this.menuItemCheckOut_Click);
			// 
			// menuItemCheckIn
			// 
			this.menuItemCheckIn.Enabled = false;
			this.menuItemCheckIn.Index = 1;
			this.menuItemCheckIn.Text = "__g_m_checkin__";
			this.menuItemCheckIn.Click += new System.EventHandler(this.menuItemCheckIn_Click);
			// 
			// menuItemRollBack
			// 
			this.menuItemRollBack.Enabled = false;
			this.menuItemRollBack.Index = 2;
			this.menuItemRollBack.Text = "__g_m_undo__";
			this.menuItemRollBack.Click += new System.EventHandler(this.menuItemRollBack_Click);
			// 
			// menuItemDuplicate
			// 
			this.menuItemDuplicate.Index = 5;
			this.menuItemDuplicate.Text = "_g_m_clone__";
			this.menuItemDuplicate.Click += new System.EventHandler(this.menuItemDuplicate_Click);
			// 
			// menuItemSeparator2
			// 
			this.menuItemSeparator2.Index = 7;
			this.menuItemSeparator2.Text = "-";
			// 
			// menuItemRefresh
			// 
			this.menuItemRefresh.Index = 8;
			this.menuItemRefresh.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.menuItemRefresh.Text = "__g_m_refresh__";
			this.menuItemRefresh.Click += new System.EventHandler(this.menuItemRefresh_Click);
			// 
			// AgentGroupController
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.Name = "AgentGroupController";
			this.Size = new System.Drawing.Size(150, 250);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
