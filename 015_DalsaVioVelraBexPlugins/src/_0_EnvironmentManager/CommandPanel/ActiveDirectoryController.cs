/*
 * A WinForms control that drives the directory part of the environment tree. It builds nodes for
 * directory entries, loads each node's children on demand through DirectoryDao, and merges in
 * groups stored in the database. It also filters the tree, sorts nodes, accepts GPO drops and
 * opens the log panels. Most operations depend on the entry last assigned to Current: RequestNodes
 * loads that entry's children, and BuildDirectoryEntry takes that entry's Environment for every
 * child it wraps. SetupImages must run before any node is created, and NodeAccessor and
 * DirectoryDao must be assigned before Create, RequestNodes or Apply are used.
 */
using DalsaVio._Controls.Menus;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using static DalsaVio.VelraBex.Core;
using DalsaVio.VelraBex.DirectoryInterface;
using DalsaVio.VelraBex.DirectoryInterface.Entities;
using DalsaVio.Platform.ApplicationInstance;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.ActiveDirectory;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Exceptions;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.Links;
using DalsaVio.Utils.ActiveDirectory;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.DirectoryServices.Protocols;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Dalsavio.Platform.Win32;
using System.Drawing.Imaging;
using DalsaVio.VelraBex.Interfaces;
using DalsaVio.VelraBex.Plugins._2_LogMonitoring.Plugins;
using DalsaVio.VelraBex.Plugins._2_LogMonitoring.UI;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
	/// <summary>
	/// Acts as the tree controller for directory entries, as the comparer that orders their nodes,
	/// and as the drop target for GPOs.
	/// </summary>
	public class ActiveDirectoryController : DalsaVio._Controls.SkyUserControl, IController, IFilterable, IComparer, IGpoLinksTargetController, IServerLinksTargetController, IGpoDropable
	{
		/// <summary>
		/// Context menu given to location and computer nodes by Create and DisplayEntries.
		/// </summary>
		internal ContextMenu Menu;
		private MenuItem menuItemRefresh;
		private MenuItem menuItemViewLogsSoftware;
		/// <summary>
		/// Context menu given only to nodes for groups stored in the database; it offers nothing
		/// but Refresh.
		/// </summary>
		internal ContextMenu MenuGroup;
		private MenuItem menuItem_RefreshGroup;
		private MenuItem menuItemViewLogsSystem;
		private MenuItem menuItemViewLogsNetwork;
		private MenuItem menuItemViewLogsDevice;
		private IContainer components;
		/// <summary>
		/// Starting value for TreeviewLevelSizeLimit.
		/// </summary>
		private const int MAX_COMPUTER_DISPLAYED_PER_NODE = 50;
		private ActiveDirectoryMainPanel _ActiveDirectoryPanel;
		/// <summary>
		/// Stays null until the monitoring database has an open connection; DisplayEntries,
		/// IsServer and IsAgent retry creating it when it is null.
		/// </summary>
		private ComputerNodeManager _ComputerNodeManager;
		#region NodeIcons
		/// <summary>
		/// These icon indexes stay 0 until SetupImages assigns them.
		/// </summary>
		private int _organizationUnitImageIndex;
		private int _activeDirectoryImageIndex;
		private int _domainImageIndex;
		private int _computerImageIndex;
		private int _serverImageIndex;
		private int _agentImageIndex;
		private int _computerGroupImageIndex;
		private int _moreImageIndex;
		#endregion
		/// <summary>
		/// Entry most recently assigned through Current; RequestNodes, DisplayDetails,
		/// SelectLogPanel and BuildDirectoryEntry all read it.
		/// </summary>
		private SKActiveDirectoryEntry _currentObject;

		public ActiveDirectoryController()
		{
			// InitializeComponent must run first, because DalsavioLoadComponent sets the text of
			// the menu items it creates.
			InitializeComponent();
			DalsavioLoadComponent();
			TreeviewLevelSizeLimit = MAX_COMPUTER_DISPLAYED_PER_NODE;
			// By default only locations are listed; computers appear only once the Computers flag
			// is added to EntitiesToShow.
			EntitiesToShow = DirectoryInterface.EDirectoryKindFilters.Locations;
		}

		/// <summary>
		/// Flags value; DisplayEntries tests the Locations and Computers bits separately with a
		/// bitwise AND.
		/// </summary>
		public DirectoryInterface.EDirectoryKindFilters EntitiesToShow { get; set; }
		public DirectoryInterface.IDirectoryDao DirectoryDao { get; set; }
		/// <summary>
		/// Most computers listed under one node, and most results kept by Apply; both ask the
		/// directory for one extra item so they can tell when the limit is exceeded.
		/// </summary>
		public int TreeviewLevelSizeLimit { get; set; }

		#region IController implementation
		public object Current {
			set {
				// The cast throws if the value is not an SKActiveDirectoryEntry.
				_currentObject = (SKActiveDirectoryEntry)value;
				// An entry that has no GUID yet is looked up by its full path, so later steps that
				// reject an empty GUID (such as CanDropGpo) get the real one. If the lookup
				// returns null, the GUID stays empty. A DirectoryException is logged as a warning
				// instead of being thrown.
				if (_currentObject != null && _currentObject.Guid == Guid.Empty && _currentObject.Guid != SKDefinedGuids.DefaultActiveDirectoryGroup) { // if entry is not a group created in database (SGM)
					try {
						DalsaVio.VelraBex.DirectoryInterface.Entities.DirectoryObject entry = DirectoryDao.SearchSingleElementByDN(_currentObject.FullPath);
						if (entry != null) {
							_currentObject.Guid = entry.Guid;
						}
					}
					catch (DirectoryException ex) {
						Logger.Instance.LogUserMessage(Messages.FormatString("__g_ldap_errLog__", ex.Message), eMessageSeverity.warning);
					}

				}
			}
			get { return _currentObject; }
		}

		public INodeAccessor NodeAccessor { get; set; }

		/// <summary>
		/// Creates an unfiltered node that is marked as having children still to load.
		/// </summary>
		public TreeNodeBase Create(object obj)
		{
			return Create(obj, FilterState.NotFiltered, true);
		}

		/// <summary>
		/// Maps an entry kind to its icon. Computer entries get the agent, server or plain computer
		/// icon through GetNodeImageIndex, which may query the monitoring database. Any other kind
		/// gets -1.
		/// </summary>
		public int GetImageIndex(SKActiveDirectoryEntry entry) {
			switch (entry.Kind)
			{
				case (ELinkTargetKind.ActiveDirectoryState):
					return _activeDirectoryImageIndex;
				case (ELinkTargetKind.EntryDomain):
					return _domainImageIndex;
				case (ELinkTargetKind.EntryOrganizationalUnit):
					return _organizationUnitImageIndex;
				case (ELinkTargetKind.GroupOfEntries):
					return _computerGroupImageIndex;
				case (ELinkTargetKind.Entry):
					return GetNodeImageIndex(entry.Name);
				default:
					return -1;
			}
		}

		/// <summary>
		/// The node is built by NodeAccessor with the shared Menu. When dummyNode is true,
		/// container kinds are flagged as having unloaded children. Root and domain nodes are
		/// expanded as soon as they are created.
		/// </summary>
		public TreeNodeBase Create(object obj, FilterState filter, bool dummyNode)
		{
			SKActiveDirectoryEntry entry = (SKActiveDirectoryEntry)obj;
			TreeNodeBase newNode = NodeAccessor.CreateNode(entry.Name, entry.FullPath, GetImageIndex(entry), this, entry, Menu, filter, true);
			if (dummyNode)
			{
				ComputeDummyNode(entry, DirectoryDao, newNode);
			}

			if (entry.Kind == ELinkTargetKind.ActiveDirectoryState || entry.Kind == ELinkTargetKind.EntryDomain)
				newNode.Expand();
			return newNode;
		}

		public void RequestNodes(TreeNodeBase parentNode)
		{
			// Level 2 loads the direct children of Current and flags each child container Dirty
			// instead of loading it. This assumes Current holds the entry of parentNode.
			DisplayEntries(this.NodeAccessor, DirectoryDao, parentNode, _currentObject, 2);
		}

		public Properties GetProperties() {
			return null;
		}

		/// <summary>
		/// Creates the details panel once and reuses it for every later selection. The label is set
		/// only while the node is attached to a TreeView, because FullPath needs one.
		/// </summary>
		public void DisplayDetails(TreeNodeBase currentNode, DalsaVio._Controls.GroupBox parentContainer) {
			if (parentContainer != null && _currentObject != null) {
				if (_ActiveDirectoryPanel == null) {
					_ActiveDirectoryPanel = new ActiveDirectoryMainPanel(this);
				}
				_ActiveDirectoryPanel.DirectoryEntry = _currentObject;
				if (currentNode.TreeView != null) {
					parentContainer.Label = currentNode.FullPath;
				}
				parentContainer.Control = _ActiveDirectoryPanel;
				parentContainer.Image = Shared.generic_network_ad;
			}
		}

		/// <summary>
		/// Replaces the designer's placeholder menu texts with localized strings. It preloads the
		/// database groups only when an environment is open and group management is permitted.
		/// </summary>
		private void DalsavioLoadComponent()
		{
			menuItemRefresh.Text = Messages.GetString("__g_m_refresh__");
			menuItemViewLogsSoftware.Text = Messages.FormatString("__g_m_ViewLogs__", Messages.GetString("__g_rbutton_softwareevent__"));
			menuItemViewLogsSystem.Text = Messages.FormatString("__g_m_ViewLogs__", Messages.GetString("__g_rbutton_systemevent__"));
			menuItemViewLogsNetwork.Text = Messages.FormatString("__g_m_ViewLogs__", Messages.GetString("__g_rbutton_networkevent__"));
			menuItemViewLogsDevice.Text = Messages.FormatString("__g_m_ViewLogs__", Messages.GetString("__g_rbutton_deviceevent__"));
			menuItem_RefreshGroup.Text = Messages.GetString("__g_m_refresh__");

			if (Core.Instance.CurrentEnvironment != null && Core.Instance.Permissions.IsPermitted(EPermission.GroupMgmt)) {
				// The result is discarded here; DisplayEntries calls the same method again for
				// every node it expands.
				GroupService.GetAllGroupsFromBdd(Core.Instance.CurrentEnvironment);
			}
			InitComputerNodeManager();
		}

		/// <summary>
		/// Returns whether a manager exists after the call. Whenever a connection is present, a new
		/// manager is built even if one already exists, which is why callers only call it when the
		/// field is null.
		/// </summary>
		private bool InitComputerNodeManager()
		{
			DalsaVio.VelraBex._Utils.MonitoringDatabase monitoringDatabase = Core.Instance.MonitoringDbManager;
			if (monitoringDatabase != null && monitoringDatabase.Connection != null) {
				_ComputerNodeManager = new ComputerNodeManager(monitoringDatabase.Connection);
			}
			return _ComputerNodeManager != null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-generated layout. Both menus route their Refresh item to MenuItemRefreshClick.
		/// </summary>
		private void InitializeComponent()
		{
			this.Menu = new ContextMenu();
			this.menuItemRefresh = new MenuItem();
			this.menuItemViewLogsSoftware = new MenuItem();
			this.menuItemViewLogsSystem = new MenuItem();
			this.menuItemViewLogsNetwork = new MenuItem();
			this.MenuGroup = new ContextMenu();
			this.menuItem_RefreshGroup = new MenuItem();
			this.menuItemViewLogsDevice = new MenuItem();
			this.SuspendLayout();
			// 
			// Menu
			// 
			this.Menu.MenuItems.AddRange(new MenuItem[] {
				this.menuItemRefresh,
				this.menuItemViewLogsSoftware,
				this.menuItemViewLogsSystem,
				this.menuItemViewLogsNetwork,
				this.menuItemViewLogsDevice});
			// 
			// menuItemRefresh
			// 
			this.menuItemRefresh.Index = 0;
			this.menuItemRefresh.Shortcut = Shortcut.F5;
			this.menuItemRefresh.Text = "Refresh";
			this.menuItemRefresh.Click += new EventHandler(this.MenuItemRefreshClick);
			// 
			// menuItemViewLogsSoftware
			// 
			this.menuItemViewLogsSoftware.Index = 1;
			this.menuItemViewLogsSoftware.Text = "##View logs Software";
			this.menuItemViewLogsSoftware.Click += new EventHandler(this.menuItemViewLogsSoftware_Click);
			// 
			// menuItemViewLogsSystem
			// 
			this.menuItemViewLogsSystem.Index = 2;
			this.menuItemViewLogsSystem.Text = "##View logs System";
			this.menuItemViewLogsSystem.Click += new EventHandler(this.menuItemViewLogsSystem_Click);
			// 
			// menuItemViewLogsNetwork
			// 
			this.menuItemViewLogsNetwork.Index = 3;
			this.menuItemViewLogsNetwork.Text = "##View logs Network";
			this.menuItemViewLogsNetwork.Click += new EventHandler(this.menuItemViewLogsNetwork_Click);
			// 
			// MenuGroup
			// 
			this.MenuGroup.MenuItems.AddRange(new MenuItem[] {
				this.menuItem_RefreshGroup});
			// 
			// menuItem_RefreshGroup
			// 
			this.menuItem_RefreshGroup.Index = 0;
			this.menuItem_RefreshGroup.Shortcut = Shortcut.F5;
			this.menuItem_RefreshGroup.Text = "##Refresh";
			this.menuItem_RefreshGroup.Click += new EventHandler(this.MenuItemRefreshClick);
			// 
			// menuItemViewLogsDevice
			// 
			this.menuItemViewLogsDevice.Index = 4;
			this.menuItemViewLogsDevice.Text = "##View logs Device";
			this.menuItemViewLogsDevice.Click += new EventHandler(this.menuItemViewLogsDevice_Click);
			// 
			// ActiveDirectoryController
			// 
			this.AutoScaleDimensions = new SizeF(7F, 15F);
			this.Name = "ActiveDirectoryController";
			this.Size = new Size(150, 350);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Container kinds get the Dirty state, so the tree shows an expander and requests their
		/// children later. Person, computer and group entries are left as leaves.
		/// </summary>
		private void ComputeDummyNode(SKActiveDirectoryEntry entry, IDirectoryDao browser, TreeNodeBase node)
		{
			if (
				entry.Kind != ELinkTargetKind.OrganizationalPerson
			 && entry.Kind != ELinkTargetKind.Entry
			 && entry.Kind != ELinkTargetKind.GroupOfEntries
			 && entry.Kind != ELinkTargetKind.GroupOfEntriesSgm)
			{
				node.ChildrenState = TreeNodeBase.EChildrenState.Dirty;
			}
		}

		/// <summary>
		/// Fills parent with the children of entry, recursing to the given depth. Trace with level
		/// 2: the check sees 2 and level becomes 1, then the children are added and each one
		/// recurses with 1. In that call the check sees 1 and level becomes 0, so the child is only
		/// flagged Dirty and nothing under it is loaded.
		/// </summary>
		private void DisplayEntries(INodeAccessor nodeFactory, IDirectoryDao browser, TreeNodeBase parent, SKActiveDirectoryEntry entry, int level)
		{
			// Clearing first means a refresh replaces the existing children instead of adding
			// duplicates.
			parent.Nodes.Clear();
			if ( level-- == 0 )
				return;
			if (parent == null)
				throw new ArgumentNullException("parent");
			if (level == 0)
			{
				ComputeDummyNode(entry, browser, parent);
				return;
			}
			// The default group has no directory path, so its children are the base directory
			// objects instead of the result of a path search.
			if (entry.Guid == SKDefinedGuids.DefaultActiveDirectoryGroup)
			{
				foreach (DirectoryInterface.Entities.DirectoryObject item in browser.GetBaseDirectoryObjectList())
				{
					parent.Nodes.Add(Create(BuildDirectoryEntry(item)));
				}
				return;
			}

			if ((EntitiesToShow & DirectoryInterface.EDirectoryKindFilters.Locations) == DirectoryInterface.EDirectoryKindFilters.Locations) {
				try {
					// A size limit of -1 lists every location, without the "more" cut-off used for
					// computers.
					foreach (DirectoryInterface.Entities.DirectoryObject item in browser.SearchEntries(entry.FullPath, null, false, -1, DirectoryInterface.EDirectoryKindFilters.Locations))
					{
						SKActiveDirectoryEntry childEntry = BuildDirectoryEntry(item);
						TreeNodeBase newNode = nodeFactory.CreateNode(childEntry.Name, childEntry.FullPath, _organizationUnitImageIndex, this, childEntry, Menu, FilterState.NotFiltered, true);
						parent.Nodes.Add(newNode);
						DisplayEntries(nodeFactory, browser, newNode, childEntry, level);
					}
				} catch (DirectoryException ex) {
					Logger.Instance.LogUserMessage(Messages.FormatString("__g_ldap_errLog__", ex.Message), eMessageSeverity.warning | eMessageSeverity.log);
				}
			}

			// Database groups whose parent DN equals this entry's path become leaf nodes with
			// MenuGroup and are not recursed into.
			foreach (DalsaVio.VelraBex.DirectoryInterface.Entities.AdGroup group in GroupService.GetAllGroupsFromBdd(Core.Instance.CurrentEnvironment)) {
				if (ActiveDirectoryUtils.GetParentDN(group.DN) == entry.FullPath) {
					SKActiveDirectoryEntry childEntry = BuildDirectoryEntry(group);
					TreeNodeBase newNode = nodeFactory.CreateNode(childEntry.Name, childEntry.FullPath, _computerGroupImageIndex, this, childEntry, MenuGroup, FilterState.NotFiltered, true);
					parent.Nodes.Add(newNode);
				}
			}
			if ((EntitiesToShow & DirectoryInterface.EDirectoryKindFilters.Computers) == DirectoryInterface.EDirectoryKindFilters.Computers) {
				// Refreshes the server and agent lists so the icons chosen below reflect the
				// current monitoring data.
				if (_ComputerNodeManager != null || InitComputerNodeManager()) {
					_ComputerNodeManager.RefreshLists();
				}
				try {
					IList<DirectoryInterface.Entities.DirectoryObject> children = browser.SearchEntries(entry.FullPath, null, false, TreeviewLevelSizeLimit + 1, DirectoryInterface.EDirectoryKindFilters.Computers);			// Computers
					bool displayMore = false;
					// With a limit of 50, a result of 51 drops the last item and shows 50 nodes
					// plus a "more" node. A result of exactly 50 shows all of them and no "more"
					// node.
					if (children.Count > TreeviewLevelSizeLimit)
					{
						children.RemoveAt(children.Count - 1);
						displayMore = true;
					}
					foreach (DirectoryInterface.Entities.DirectoryObject item in children)
					{
						SKActiveDirectoryEntry childEntry = BuildDirectoryEntry(item);
						TreeNodeBase newNode = nodeFactory.CreateNode(childEntry.Name, childEntry.FullPath, GetNodeImageIndex(childEntry.Name), this, childEntry, Menu, FilterState.NotFiltered, true);
						parent.Nodes.Add(newNode);
						DisplayEntries(nodeFactory, browser, newNode, childEntry, level);
					}
					if (displayMore)
					{
						NodeAccessor.AddSizeLimitExceededNode(parent, _moreImageIndex);
					}

				} catch (DirectoryException ex) {
					Logger.Instance.LogUserMessage(Messages.FormatString("__g_ldap_errLog__", ex.Message), eMessageSeverity.warning | eMessageSeverity.log);
				}
			}
		}

		/// <summary>
		/// The agent icon takes precedence over the server icon. The plain computer icon is used
		/// when neither matches, including when no monitoring database is available.
		/// </summary>
		private int GetNodeImageIndex(string name)
		{
			int result = _computerImageIndex;
			if (IsAgent(name,false))
			{
				result = _agentImageIndex;
			}
			else if (IsServer(name,false))
			{
				result = _serverImageIndex;
			}

			return result;
		}

		/// <summary>
		/// Returns false when no monitoring connection can be obtained. With refresh true, the
		/// lists are reloaded before the check.
		/// </summary>
		public bool IsServer(string name, bool refresh)
		{
			if (_ComputerNodeManager == null && !InitComputerNodeManager()) {
				return false;
			}
			if ( refresh )
			{
				_ComputerNodeManager.RefreshLists();
			}
			return _ComputerNodeManager.IsComputerAServer(name);
		}

		public bool IsAgent(string name, bool refresh)
		{
			if (_ComputerNodeManager == null && !InitComputerNodeManager()) {
				return false;
			}
			if ( refresh )
			{
				_ComputerNodeManager.RefreshLists();
			}
			return _ComputerNodeManager.IsComputerAnAgent(name);
		}

		/// <summary>
		/// Each index is the position of the added image in imageList, and nodes created afterwards
		/// use these positions.
		/// </summary>
		public void SetupImages(ImageList imageList) {
			_organizationUnitImageIndex = Utils.AddResourceImage(imageList, "generic_network_ad_ou");
			_activeDirectoryImageIndex = Utils.AddResourceImage(imageList, "generic_network_ad");
			_domainImageIndex = Utils.AddResourceImage(imageList, "generic_network_ad_domain");
			_computerImageIndex = Utils.AddResourceImage(imageList, "generic_network_ad_computer");
			_agentImageIndex = Utils.AddResourceImage(imageList, "environment_computer_agent");
			_serverImageIndex = Utils.AddResourceImage(imageList, "environment_server");
			_computerGroupImageIndex = Utils.AddResourceImage(imageList, "generic_network_ad_computer_group");
			_moreImageIndex = Utils.AddResourceImage(imageList, "generic_navigation_more");
		}

		/// <summary>
		/// Reads the environment from _currentObject, so Current must be set before children are
		/// wrapped.
		/// </summary>
		private SKActiveDirectoryEntry BuildDirectoryEntry(DirectoryInterface.Entities.DirectoryObject directoryEntry)
		{
			return SKActiveDirectoryEntry.Create(_currentObject.Environment, directoryEntry.DN, directoryEntry.Name, directoryEntry.Kind, directoryEntry.Guid);
		}

		/// <summary>
		/// Walks to the node for idToGo, then moves to its direct child keyed by the GUID string
		/// only when exactly one such child exists. Otherwise it returns the deepest node reached.
		/// </summary>
		public TreeNodeBase GetNodeFromIdAndGuid(TreeNodeBase currentDisplayedNode, string idToGo, Guid guidToFind) {
			TreeNodeBase node = GetNodeFromId(currentDisplayedNode, idToGo);
			TreeNode[] nodes = node.Nodes.Find(guidToFind.ToString(), false);
			if (nodes.Length == 1) {
				node = (TreeNodeBase)nodes[0];
			}
			return node;
		}

		public TreeNodeBase GetNodeFromId(TreeNodeBase currentDisplayedNode, string idToGo) {
			string key = null;
			TreeNodeBase curNode = currentDisplayedNode;

			// Keys are built from the last DN component forward. For
			// "CN=PC1,OU=Sales,DC=corp,DC=com" the keys are "DC=com", "DC=corp,DC=com",
			// "OU=Sales,DC=corp,DC=com", and finally the full string.
			string[] ids = idToGo.Split(',');
			for (int i = ids.Length - 1; i >= 0; i--) {
				if (!String.IsNullOrEmpty(key))
					key = key.Insert(0, ids[i] + ",");
				else
					key = ids[i];
				TreeNode[] nodes = curNode.Nodes.Find(key, true);
				// The walk descends and expands only on a unique match, which can make the tree
				// load children. A level that is missing or matched more than once is skipped, and
				// the walk continues from the current node.
				if (nodes.Length == 1) {
					curNode = (TreeNodeBase)nodes[0];
					curNode.Expand();
				}
			}
			return curNode;
		}

		/// <summary>
		/// Returns silently when the selection has no environment ancestor. Otherwise it selects
		/// the plugin before selecting the target node.
		/// </summary>
		public void JumpOnElement(string idToGo, Guid guidToFind) {
			EnvironmentController environmentController = ControllerFactory.GetInstance<EnvironmentController>();
			TreeNodeBase parentNode = NodeAccessor.FindParentNode(NodeAccessor.SelectedNode, environmentController);
			if (parentNode == null)
				return;
			TreeNodeBase node = GetNodeFromIdAndGuid(parentNode, idToGo, guidToFind);
			NodeAccessor.SelectPluginNode();
			NodeAccessor.SelectedNode = node;
		}
		#endregion

		#region SG Direct extension
		/// <summary>
		/// Rebuilds the subtree under startingNode to show entries matching filter. Each match is
		/// hung under its chain of ancestor nodes, and the chain is attached to the nearest node
		/// already in the tree.
		/// </summary>
		public void Apply(TreeNodeBase startingNode, string filter)
		{
			SKActiveDirectoryEntry currentNodeObject = (SKActiveDirectoryEntry)this.NodeAccessor.GetObject(startingNode);
			// If the current node is the SGM group then we ask the whole directory content
			bool searchWholeDirectory = (currentNodeObject.Guid == SKDefinedGuids.DefaultActiveDirectoryGroup);
			string currentDomainPath = ActiveDirectoryUtils.ExtractFullDomainNameFromDN(currentNodeObject.FullPath);
			// The default group has no DN of its own, so the search starts at the root domain.
			string criteresearch = searchWholeDirectory ? DirectoryDao.RootDomainDn : currentNodeObject.FullPath;

			List<DirectoryInterface.Entities.DirectoryObject> result = new List<DirectoryInterface.Entities.DirectoryObject>();
			// If the group SGM is selected we must search in it for the parameters
			if (searchWholeDirectory)
			{
				// The result can't be transmitted to the search of DAO, for that we use a Linq request and send result of this request to the result list
				result.AddRange(DirectoryDao.GetBaseDirectoryObjectList().Where(delegate(DirectoryInterface.Entities.DirectoryObject baseDirObj) { return ((baseDirObj.DN.Contains(filter))); })); // Add result of the request Linq
			}
			result.AddRange(DirectoryDao.SearchEntries(criteresearch, filter, true, TreeviewLevelSizeLimit + 1, EntitiesToShow)); // Add the current computer and normal computer etc...
			// Overflow is measured before the database groups are appended, so groups neither
			// count toward the limit nor get trimmed. With a limit of 50, 51 results mark the node
			// partial and keep 50.
			bool displayMore = result.Count > TreeviewLevelSizeLimit;
			if (displayMore)
			{
				result.RemoveAt(result.Count - 1);
			}
			this.NodeAccessor.MakePartial(startingNode, displayMore);
			// Add group present in database that fit filter
			result.AddRange(GroupService.GetAllGroups(Core.Instance.CurrentEnvironment).Where(group => group.Name.ToUpperInvariant().Contains(filter.ToUpperInvariant()) && group.DN.EndsWith(currentNodeObject.FullPath)).ToList<DirectoryObject>());


			foreach (DirectoryInterface.Entities.DirectoryObject item in result)
			{
				TreeNodeBase grandParentNode = null;
				TreeNodeBase parentNode = null;
				bool found = false;
				// Outside a whole-directory search, results from another domain than the starting
				// node's are skipped.
				if (searchWholeDirectory || ActiveDirectoryUtils.ExtractFullDomainNameFromDN(item.DN) == currentDomainPath)
				{
					SKActiveDirectoryEntry childEntry = BuildDirectoryEntry(item);

					// The starting node's own entry is not added under itself.
					if (childEntry.Guid != currentNodeObject.Guid)
					{
						parentNode = Create(childEntry, FilterState.FilteredChild, false);
						string parentPath = ActiveDirectoryUtils.GetParentDN(childEntry.FullPath);
						// Climbs one DN level per pass. An ancestor that is the starting node, or
						// is already in its subtree, receives the chain. Otherwise a new node
						// wraps the chain and the climb continues. A failed or empty lookup ends
						// the climb.
						while (!String.IsNullOrEmpty(parentPath))
						{
							DirectoryInterface.Entities.DirectoryObject parentObject = null;
							try {
								parentObject = DirectoryDao.SearchSingleElementByDN(parentPath);
							} catch (DirectoryException ex) {
								Logger.Instance.LogUserMessage(Messages.FormatString("__g_ldap_errLog__", ex.Message), eMessageSeverity.warning | eMessageSeverity.log);
							}
							if (parentObject == null)
								break;
							SKActiveDirectoryEntry parentEntry =
									BuildDirectoryEntry(parentObject);
							TreeNodeBase newParent = null;
							if (currentNodeObject.FullPath == parentEntry.FullPath)
							{
								newParent = startingNode;
							}
							else
							{
								foreach (TreeNodeBase node in startingNode.Nodes.Find(parentEntry.FullPath, true))
								{
									// the find may find a wrong node, so if this is the good one we caught it.
									if ((this.NodeAccessor.GetObject(node) as SKActiveDirectoryEntry).FullPath == parentEntry.FullPath)
										newParent = node;
								}
							}
							if (newParent != null)
							{
								// If the same path already sits under this parent, the new chain
								// is dropped, but the result still counts as placed.
								if (newParent.Nodes.Find(childEntry.FullPath, false).Length == 0)
									newParent.Nodes.Add(parentNode);
								found = true;
								break;
							}
							grandParentNode = Create(parentEntry, FilterState.FilteredChild, false);
							grandParentNode.Nodes.Add(parentNode);
							parentNode = grandParentNode;
							childEntry = parentEntry;
							parentPath = ActiveDirectoryUtils.GetParentDN(parentEntry.FullPath);
						}
						// A chain that never met an existing node is attached to the starting
						// node, unless a node with that top path is already there.
						if (!found && startingNode.Nodes.Find(childEntry.FullPath, false).Length == 0)
						{
							startingNode.Nodes.Add(parentNode);
						}
					}
				}
			}

			startingNode.ExpandAll();
		}
		#endregion

		#region Context menu
		/// <summary>
		/// Both the node menu and the group menu use this handler.
		/// </summary>
		private void MenuItemRefreshClick(object sender, EventArgs e)
		{
			this.NodeAccessor.Refresh();
		}

		void menuItemViewLogsSoftware_Click(object sender, EventArgs e) {
			SelectLogPanel(typeof(SoftwareLogsCommandPanel), typeof(SoftwareLogMonitoringPanel));
		}
		void menuItemViewLogsSystem_Click(object sender, EventArgs e) {
			SelectLogPanel(typeof(SystemLogsCommandPanel), typeof(SystemLogMonitoringPanel));
		}

		void menuItemViewLogsNetwork_Click(object sender, EventArgs e) {
			SelectLogPanel(typeof(NetworkLogsCommandPanel), typeof(NetworkLogMonitoringPanel));
		}
		void menuItemViewLogsDevice_Click(object sender, EventArgs e) {
			SelectLogPanel(typeof(DeviceLogsCommandPanel), typeof(DeviceLogMonitoringPanel));
		}
		/// <summary>
		/// Returns without action when the log plugin or its LogMonitoringPanel is missing.
		/// Containers are filtered by the fully qualified name derived from their DN, with isUnique
		/// true. A computer entry sets isUnique false, and a server is identified by its plain name
		/// instead.
		/// </summary>
		private void SelectLogPanel(Type logPanelPlugin, Type panelType) {
			VelraBexPlugin p = Core.Instance.PluginManager.GetPlugin(logPanelPlugin) as VelraBexPlugin;
			if (p == null) {
				return; // should not happen
			}

			LogMonitoringPanel logPanel = p.MainPanel as LogMonitoringPanel;
			if (logPanel == null) {
				return;
			}
			Core.Instance.PluginManager.SelectPlugin(logPanelPlugin);
			string computerId = ActiveDirectoryUtils.ConvertDnToFullyQualified(_currentObject.FullPath);
			bool isUnique = true;
			bool isServer = false;
			if (_currentObject.Kind == ELinkTargetKind.Entry) {
				isServer = IsServer(_currentObject.Name, false);
				isUnique = false;
				if (isServer) {
					computerId = _currentObject.Name;
				}
			}
			logPanel.AddUniqueIdentificationFilter(computerId, isServer, isUnique);
		}

		#endregion

		#region sorting
		/// <summary>
		/// Ranks GPOs 1, other directory entries 2, GroupOfEntries 3 and computer entries 4.
		/// GroupOfEntriesSgm is not tested, so it ranks 2. Any other type throws ArgumentException.
		/// </summary>
		private static int GetObjectTypeIndex( object x )
		{
			if ( x is SKGpo )
			{
				return 1;
			}
			SKActiveDirectoryEntry ad = x as SKActiveDirectoryEntry;
			if ( ad != null )
			{
				if ( ad.Kind == ELinkTargetKind.GroupOfEntries ) {
					return 3;
				} else if ( ad.Kind == ELinkTargetKind.Entry ) {
					return 4;
				}
				return 2;
			}
			throw new ArgumentException("x");
		}
		/// <summary>
		/// Orders nodes by rank first, so a GPO sorts before OU "Sales", which sorts before a
		/// group, which sorts before computer "A". Two GPOs compare equal. Entries of the same rank
		/// compare by Name under the application's current culture.
		/// </summary>
		public int Compare(object x, object y)
		{
			int xId = GetObjectTypeIndex(x);
			int yId = GetObjectTypeIndex(y);

			if (xId < yId)
			{
				return -1;
			}
			if (xId > yId)
			{
				return 1;
			}

			if (xId == 1)
			{
				return 0;
			}

			CompareInfo cp = Application.CurrentCulture.CompareInfo;
			SKActiveDirectoryEntry xEntry = (SKActiveDirectoryEntry)x;
			SKActiveDirectoryEntry yEntry = (SKActiveDirectoryEntry)y;
			return cp.Compare( xEntry.Name, yEntry.Name);
		}
		#endregion

		/// <summary>
		/// Starts at the parent of the selected node, not at current, and climbs while nodes carry
		/// a NodeTag. It collects link targets nearest ancestor first and leaves out any that equal
		/// current.
		/// </summary>
		public ICollection<IGpoLinksTarget> GetInheritedLinksTargets(IGpoLinksTarget current) {
			List<IGpoLinksTarget> retValue = new List<IGpoLinksTarget>();
			TreeNodeBase pNode = NodeAccessor.SelectedNode;
			if ( pNode != null )
			{
				pNode = (TreeNodeBase)pNode.Parent;
			}

			while (pNode != null && pNode.Tag is NodeTag)
			{
				IGpoLinksTarget pTarget = (pNode.Tag as NodeTag).Object as IGpoLinksTarget;
				if (pTarget != null && !pTarget.Equals(current))
				{
					retValue.Add(pTarget);
				}
				pNode = (TreeNodeBase)pNode.Parent;
			}

			return retValue;
		}

		/// <summary>
		/// Returns null when the drag payload carries no GPODragData.
		/// </summary>
		internal GPODragData GetGPODragData(IDataObject dataObject) {
			if (dataObject == null || !dataObject.GetDataPresent(typeof(GPODragData))) {
				return null;
			}
			return dataObject.GetData(typeof(GPODragData)) as GPODragData;
		}

		/// <summary>
		/// Returns null for a missing node, a node without a NodeTag, or a tag holding another
		/// type.
		/// </summary>
		internal SKActiveDirectoryEntry GetActiveDirectoryEntryFromNode(TreeNode node) {
			if (node == null) {
				return null;
			}
			NodeTag nodetag = node.Tag as NodeTag;
			if (nodetag == null) {
				return null;
			}
			return nodetag.Object as SKActiveDirectoryEntry;
		}

		#region IGpoDropable
		/// <summary>
		/// Runs the checks in order and stops at the first refusal. A message is logged only when
		/// displayLogMessage is true. Server-configuration GPOs are refused at every target here,
		/// and other GPOs are refused on computers that are servers.
		/// </summary>
		public bool CanDropGpo(IDataObject dataObject, TreeNode node, bool displayLogMessage = false) {
			GPODragData data = GetGPODragData(dataObject);
			if (data == null || data.Gpo == null) {
				return false;
			}

			SKActiveDirectoryEntry entry = GetActiveDirectoryEntryFromNode(node);
			if (entry == null) {
				return false;
			}

			if (entry.Guid == Guid.Empty) { // DO NOT CHANGE. kind of object does not specify the related agent or OU but specify only the type of linked target
				if (displayLogMessage) {
					Logger.Instance.LogUserMessage(Messages.GetString("__g_link_failed_entry_not_valid__"), eMessageSeverity.warning);
				}
				return false;
			}

			if (Core.Instance.CurrentEnvironment == null || !Core.Instance.Permissions.IsPermitted(Services.GpoLink.GpoTypeToPermission(data.Gpo.GpoType))) {
				if (displayLogMessage) {
					Logger.Instance.LogUserMessage(Messages.GetString("__g_link_denied__"), eMessageSeverity.warning);
				}
				return false;
			}

			if (data.Gpo.GpoType != GpoType.ServerConfiguration && entry.Kind == ELinkTargetKind.Entry && IsServer(entry.Name,false)) {
				if (displayLogMessage) {
					Logger.Instance.LogUserMessage(Messages.GetString("__g_create_gpo_link_on_server_denied__"), eMessageSeverity.warning);
				}
				return false;
			}

			if (data.Gpo.GpoType == GpoType.ServerConfiguration) {
				if (displayLogMessage) {
					Logger.Instance.LogUserMessage(Messages.GetString("__g_create_servergpo_link_denied__"), eMessageSeverity.warning);
				}
				return false;
			}

			// A UniqueType GPO is refused when the entry already links a GPO of the same type. A
			// UniqueGpo GPO is refused when the entry already links that same GPO.
			if ((data.Gpo.SpecialAttributes & EGpoSpecialAttributes.UniqueType) != 0) {
				List<SKGpoLink> currentGpos = Services.GpoLink.GetGpoLinkList(entry) as List<SKGpoLink>;
				if (currentGpos != null) {
					if (currentGpos.Find(delegate(SKGpoLink x) { return x.Gpo.GpoType == data.Gpo.GpoType; }) != null) {
						if (displayLogMessage) {
							Logger.Instance.LogUserMessage(Messages.GetString("__g_create_gpo_link_unique_type_denied__"), eMessageSeverity.warning);
						}
						return false;
					}
				}
			}
			if ((data.Gpo.SpecialAttributes & EGpoSpecialAttributes.UniqueGpo) != 0) {
				List<SKGpoLink> currentGpos = Services.GpoLink.GetGpoLinkList(entry) as List<SKGpoLink>;
				if (currentGpos != null) {
					if (currentGpos.Find(delegate(SKGpoLink x) { return x.Gpo.Guid == data.Gpo.Guid; }) != null) {
						if (displayLogMessage) {
							Logger.Instance.LogUserMessage(Messages.GetString("__g_create_gpo_link_unique_type_denied__"), eMessageSeverity.warning);
						}
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Rejects only a missing GPO or a node without an entry; the permission and uniqueness
		/// rules live in CanDropGpo. The link is created with order 0, the TrueTest condition and
		/// no special attributes.
		/// </summary>
		public bool DropGpo(IDataObject dataObject, TreeNode node) {
			GPODragData data = GetGPODragData(dataObject);
			if (data == null || data.Gpo == null) {
				return false;
			}

			SKActiveDirectoryEntry entry = GetActiveDirectoryEntryFromNode(node);
			if (entry == null) {
				return false;
			}

			return Services.GpoLink.CreateGpoLink(entry, data.Gpo, 0, SKDefinedGuids.TrueTest, EGpoSpecialAttributes.NoAttribute);
		}

		#endregion

		/// <summary>
		/// Uses the same upward walk as GetInheritedLinksTargets, but keeps every target, including
		/// one equal to current.
		/// </summary>
		public ICollection<IServerLinksTarget> ListInheritedServersTargets(IServerLinksTarget current) {
			List<IServerLinksTarget> retValue = new List<IServerLinksTarget>();
			TreeNodeBase pNode = NodeAccessor.SelectedNode;
			if ( pNode != null )
			{
				pNode = (TreeNodeBase)pNode.Parent;
			}

			while (pNode != null && pNode.Tag is NodeTag)
			{
				IServerLinksTarget pTarget = (pNode.Tag as NodeTag).Object as IServerLinksTarget;
				if (pTarget != null)
				{
					retValue.Add(pTarget);
				}
				pNode = (TreeNodeBase)pNode.Parent;
			}

			return retValue;
		}

		/// <summary>
		/// Delegates the lookup to the master link service.
		/// </summary>
		public IServerLinksTarget ResolveServerTargetFromGuid(Guid guid) {
			return Services.MasterLink.FindLinkTarget( guid );
		}
		private static List<IServerLinksTarget> directoryObjects = new List<IServerLinksTarget>();

		/// <summary>
		/// Read from the core's directory connection on every access.
		/// </summary>
		public Guid CurrentDirectoryGuid {
			get {
				return DalsaVio.VelraBex.Core.Instance.DirectoryConnection.UniqueIdentifier;
			}
		}

	}
}
