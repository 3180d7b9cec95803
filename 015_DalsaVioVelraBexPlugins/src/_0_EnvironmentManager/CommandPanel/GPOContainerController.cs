/*
 * Builds the policy part of an environment's tree and keeps it current. Create on a global
 * container adds a file node, a script node and one container per policy type except Script, Test
 * and Action, by calling itself once more. A non-global container lists the environment's policies
 * and hands each one to GPOController. Only the global build is stored in _currentTree, which
 * later lookups, refreshes, clones, jumps and removals search by node key. Events subscribed in
 * the constructor add nodes for new policies and jump to a rule id, and Compare orders sibling
 * node objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration;
using DalsaVio.VelraBex.Types.Certificates;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.Files;
using DalsaVio.VelraBex.Types.License;
using DalsaVio.VelraBex.Types.RuleUtilities;
using DalsaVio.VelraBex.Types.SecurityPolicy;
using GroupBox = DalsaVio._Controls.GroupBox;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
	/// <summary>
	/// Acts both as the tree controller for policy containers and as the comparer for their
	/// children; Compare ranks by object kind first and by name or rank second.
	/// </summary>
	public class GPOContainerController : SkyUserControl, IController, IComparer
	{
		private EmptyVelraBexPanel _panel;

		/// <summary>
		/// Image list indices filled by SetupImages. Being static, the last SetupImages call sets
		/// them for every instance, and they stay 0 until it runs.
		/// </summary>
		private static int _agentConfigurationImageIndex;

		private static int _cipherImageIndex;

		private static int _scriptsImageIndex;

		private static int _serverConfigurationImageIndex;

		private static int _temporaryActionsImageIndex;

		private static int _securityPolicyImageIndex;

		private static int _globalImageIndex;

		/// <summary>
		/// Every Create call overwrites this, nested calls included, so after a global build it
		/// holds the last nested container's information. Its Environment is still the global one,
		/// because each nested container copies it.
		/// </summary>
		private GpoContainerInformation _currentInformation;

		/// <summary>
		/// Root node of the last global build. It stays null until a global Create, and most public
		/// methods return early while it is null.
		/// </summary>
		private TreeNodeBase _currentTree;

		private System.ComponentModel.IContainer components;

		private MenuItem menuItemNewGPO;

		internal ContextMenu Menu;

		public EmptyVelraBexPanel Panel
		{
			get
			{
				return this._panel;
			}
			set
			{
				this._panel = value;
			}
		}

		/// <summary>
		/// The localized text set here replaces the placeholder text from InitializeComponent. Both
		/// event subscriptions are made once per instance.
		/// </summary>
		public GPOContainerController()
		{
			this.InitializeComponent();
			this.menuItemNewGPO.Text = Messages.GetString("__g_m_new_gpo__", true);
			Gpo.GpoAdded += this.GpoAdded;
			Core.Instance._PopRID += PopRid;
		}

		public object Current
		{
			get
			{
				return this._currentInformation;
			}
			set
			{
				// The cast with as turns any other type into null, which Create then rejects.
				this._currentInformation = (value as GpoContainerInformation);
			}
		}

		public INodeAccessor NodeAccessor { get; set; }

		public DalsaVio.VelraBex.Types.UserManagement.Permissions.PermissionCollection Permissions { get; set; }

		/// <summary>
		/// Handles a jump request for a rule id. It maps the id to its policy guid, selects the
		/// policy node keyed by that guid, loads the policy's data if needed and passes the objects
		/// that contain the rule to GPOController.
		/// </summary>
		private void PopRid(long rid)
		{
			Guid gpoGuidByRid = Gpo.GetGpoGuidByRid(rid);

			if (gpoGuidByRid.Equals(Guid.Empty))
			{
				Logger.Instance.LogUserMessage(Messages.GetString("__g_gpo_not_found__", true), eMessageSeverity.Warning);
				return;
			}

			NodeAccessor.SelectPluginNode();

			JumpOnNode(gpoGuidByRid.ToString());

			// JumpOnNode may select nothing if the key is missing. That case, like a node without a
			// NodeTag, ends in the null check below.
			SKGpo skGpo = (this.NodeAccessor.SelectedNode?.Tag as NodeTag)?.Object as SKGpo;

			if (skGpo == null)
			{
				Logger.Instance.LogUserMessage(Messages.GetString("__g_gpo_not_found__", true), eMessageSeverity.Warning);
				return;
			}

			// A null database MD5 is taken to mean the policy's data is not loaded yet, so it is
			// loaded before ContainsId searches it.
			if (skGpo.GetDatabaseMD5() == null)
			{
				Gpo.LoadGpoDataFromDatabase(skGpo);
			}

			GpoType gpoType = skGpo.GpoType;

			// Only security policies can be searched by rule id here; any other policy type
			// throws.
			switch (gpoType)
			{
				case GpoType.SecurityPolicy:
				{
					Collection<object> collection = (skGpo as SKSecurityPolicy).ContainsId(rid);
					ControllerFactory.GetInstance<GPOController>()?.JumpOnObject(collection, rid);
					break;
				}
				default:
				{
					throw new InvalidCastException("Gpo");
				}
			}
		}

		/// <summary>
		/// Keys each container node by its GpoType name (for example "Cipher"). CloneGpoNode and
		/// CreateGpoNode find containers by that key. Throws ArgumentException when obj is not a
		/// GpoContainerInformation.
		/// </summary>
		public TreeNodeBase Create(object obj)
		{
			Current = obj;

			if (Current == null)
			{
				throw new ArgumentException("obj");
			}

			TreeNodeBase rootNode = NodeAccessor.CreateNode(_currentInformation.Name,
				_currentInformation.GpoType.ToString(), GetGpoImageIndex(_currentInformation.GpoType), this,
				_currentInformation, Menu, FilterState.NotFiltered, false);

			if (!_currentInformation.Global)
			{
				GPOController localGPOController = ControllerFactory.GetInstance<GPOController>();

				if (this._currentInformation.GpoType == GpoType.SecurityPolicy)
				{
					// The license is checked against the database server's clock, not the local
					// one. Certificate and application-identifier nodes appear only while the
					// expiry is later than that time.
					DateTime databaseTime = StoredProcedures.GetDatabaseTime(Core.Instance.DatabaseConnection);

					if ((LicenseManager.Instance.GetExpired(this._currentInformation.Environment.Guid) > databaseTime))
					{
						rootNode.Nodes.Add(CreateCertificateNode());
						rootNode.Nodes.Add(CreateApplicationIdentifierNode());
					}
				}

				// Each policy node comes from GPOController.Create, so its look and tag are set
				// there.
				List<SKGpo> gpoList =
					Gpo.ListGpoFromGpoTypeByEnvironment(_currentInformation.GpoType, _currentInformation.Environment);

				foreach (SKGpo gpo in gpoList)
				{
					rootNode.Nodes.Add(localGPOController.Create(gpo));
				}
			}
			else
			{
				rootNode.Nodes.Add(CreateFileNode());
				rootNode.Nodes.Add(CreateScriptNode());

				foreach (GpoType gpoType in Enum.GetValues(typeof(GpoType)))
				{
					// Script, test and action policies sit under the script node, so they get no
					// container of their own.
					if ((gpoType == GpoType.Script) || (gpoType == GpoType.Test) ||
					    (gpoType == GpoType.Action))
					{
						continue;
					}

					// Nested containers are marked non-global, so the recursion stops after one
					// level.
					var gpoContainerInformation = new GpoContainerInformation
					{
						Name = GpoName.GetLocalized(gpoType),
						Global = false,
						GpoType = gpoType,
						Environment = _currentInformation.Environment
					};

					rootNode.Nodes.Add(Create(gpoContainerInformation));
				}

				rootNode.Expand();
				// Set only in the global branch, so building a single type container does not
				// replace the stored tree.
				_currentTree = rootNode;
			}

			return rootNode;
		}

		/// <summary>
		/// Ignores script, test and action policies, because no container node exists for those
		/// types.
		/// </summary>
		private void GpoAdded(object sender, EventArgs e)
		{
			var gpo = sender as SKGpo;

			if ((gpo == null) || (gpo.GpoType == GpoType.Script) || (gpo.GpoType == GpoType.Test) || (gpo.GpoType == GpoType.Action))
			{
				return;
			}

			CreateGpoNode(sender as SKGpo);
		}

		public void RefreshAllNodes()
		{
			if (_currentTree == null)
			{
				return;
			}

			NodeAccessor.RefreshAll();
		}

		/// <summary>
		/// Copies a policy into a new one in the same environment under a unique name. It does
		/// nothing without a stored tree, without permission for the policy's type, or when no
		/// container node for that type exists.
		/// </summary>
		public void CloneGpoNode(SKGpo gpo)
		{
			if ((_currentTree == null) || !Permissions.IsPermitted(Gpo.GpoTypeToPermission(gpo.GpoType)))
			{
				return;
			}

			TreeNodeBase gpoNode = GetNodeFromId(_currentTree, gpo.GpoType.ToString());

			if (gpoNode == null)
			{
				return;
			}

			var index = 0;

			string nameGpo = string.Format(CultureInfo.CurrentCulture, "{0} ({1})", gpo.Name, index);

			// Each child whose text equals the source name or the current candidate moves the
			// suffix on. For example, with children "Base" then "Base (1)", the candidate goes
			// "Base (0)", "Base (1)", "Base (2)". The result depends on child order, so the
			// database check below confirms the name.
			foreach (TreeNode node in gpoNode.Nodes)
			{
				if (node.Text == gpo.Name || node.Text == nameGpo)
				{
					index++;
					nameGpo = string.Format(CultureInfo.CurrentCulture, "{0} ({1})", gpo.Name, index);
				}
			}

			while (Gpo.DoesNameExists(nameGpo))
			{
				index++;
				nameGpo = string.Format(CultureInfo.CurrentCulture, "{0} ({1})", gpo.Name, index);
			}

			SKGpo newGpo = Gpo.CreateGpo(_currentInformation.Environment, gpo.GpoType, nameGpo,
				EGpoSpecialAttributes.None);

			if (newGpo == null)
			{
				Logger.Instance.LogUserMessage(Messages.GetString("__g_gpo_create_failed__", true), eMessageSeverity.Error);
				return;
			}

			// BeginImport and EndImport bracket the loading of the copied configuration. On the
			// failure path EndImport still runs before the new policy is deleted.
			newGpo.BeginImport();

			// The copy is made by serializing the source policy's configuration and loading those
			// bytes into the new policy.
			byte[] buffer = XmlUtils.SaveConfigurationToByteArray(gpo);

			if (buffer == null)
			{
				newGpo.EndImport();
				Logger.Instance.LogUserMessage(Messages.GetString("__g_gpo_create_failed__", true), eMessageSeverity.Error);

				if (!Gpo.DeleteGpo(newGpo, true))
				{
					Logger.Instance.LogUserMessage(Messages.GetString("__g_gpo_delete_failed__", true), eMessageSeverity.Error);
				}

				return;
			}

			XmlUtils.LoadConfiguration(newGpo, buffer, null);

			(newGpo as IRuleContainer)?.ClearAllRulesRids();

			newGpo.EndImport();

			string comment = string.Format(CultureInfo.CurrentCulture, "{0} -> {1}", gpo.Name, newGpo.Name);

			// Logs a history entry with the policy type as an integer and a comment such as "Base
			// -> Base (2)".
			StoredProcedures.SetHistoryInformation(Core.Instance.DatabaseConnection, "DP", ((int) newGpo.GpoType).ToString(),
				comment, null);

			NodeAccessor.Refresh();
		}

		/// <summary>
		/// The node itself is built by ScriptController from a DummyStatement. The result is null
		/// when the factory returns no controller.
		/// </summary>
		private TreeNodeBase CreateScriptNode()
		{
			Gpo.ListGpoFromGpoTypeByEnvironment(GpoType.Script, this._currentInformation.Environment);
			Gpo.ListGpoFromGpoTypeByEnvironment(GpoType.Test, this._currentInformation.Environment);

			return ControllerFactory.GetInstance<ScriptController>()?.Create(new DummyStatement());
		}

		private TreeNodeBase CreateCertificateNode()
		{
			SKCertificateStore certificates = Certificate.GetCertificateStore(this._currentInformation.Environment);
			// The store is renamed to the localized label before its node is built, so the node
			// text comes from this name.
			certificates.Name = Messages.GetString("__g_certificates__", true);
			return ControllerFactory.GetInstance<CertificateController>()?.Create(certificates);
		}

		private TreeNodeBase CreateApplicationIdentifierNode()
		{
			var idStore = new SKApplicationIdentifierStore()
			{
				Environment = this._currentInformation.Environment,
				Name = Messages.GetString("__g_tab_identifier__", true)
			};

			// The store is filled from the database before its node is created.
			ApplicationIdentifier.RefreshStoreFromDatabase(idStore, false, false);

			return ControllerFactory.GetInstance<ApplicationIdentifierController>()?.Create(idStore);
		}

		/// <summary>
		/// Rebuilds the file container by merging the environment's files to send with the file
		/// controller's previous state. A file already marked as deleted remotely stays in the
		/// deleted list only while its MD5 is unchanged; otherwise it is logged and listed again.
		/// Local files from the previous state that are not already present are kept. Matching
		/// relies on FileInformation equality through IndexOf and Contains.
		/// </summary>
		private TreeNodeBase CreateFileNode()
		{
			var information = new FileContainerInformation
			{
				Environment = this._currentInformation.Environment
			};

			FileContainerController fileContainerController = ControllerFactory.GetInstance<FileContainerController>();
			var controllerInformation = fileContainerController.Current as FileContainerInformation;

			foreach (FileInformation file in FileService.GetFilesToSend(information.Environment))
			{
				if (controllerInformation != null)
				{
					int index = controllerInformation.DistantFilesDeleted.IndexOf(file);

					if (index != -1)
					{
						if (DalsavioComparer.ByteArrayEquals(controllerInformation.DistantFilesDeleted[index].GetDatabaseMD5(),
							file.GetDatabaseMD5()))
						{
							information.DistantFilesDeleted.Add(file);

							continue;
						}

						Logger.Instance.LogUserMessage(
							string.Format(Messages.GetString("__g_file_added_remote_modified__", true), file.Name),
							eMessageSeverity.Info);
					}
				}

				information.Files.Add(file);
			}

			if (controllerInformation != null)
			{
				foreach (FileInformation file in controllerInformation.Files)
				{
					if (!file.IsDistant && !information.Files.Contains(file))
					{
						information.Files.Add(file);
					}
				}
			}

			return fileContainerController.Create(information);
		}

		public void RefreshNodeByKey(string key)
		{
			if (this._currentTree == null)
			{
				return;
			}

			// Selection becomes null when no node has the key, and the refresh still runs.
			this.NodeAccessor.SelectedNode = GetNodeFromId(this._currentTree, key);
			this.NodeAccessor.Refresh();
		}

		public void RequestNodes(TreeNodeBase parentNode)
		{
		}

		/// <summary>
		/// Searches only the direct children of the top-level nodes, that is, policies under their
		/// type container. Only the first container holding the key is changed. Throws when no tree
		/// is stored.
		/// </summary>
		public void RemoveNodeByKey(string key)
		{
			if (this._currentTree == null)
			{
				throw new NullReferenceException("currentTree");
			}

			foreach (TreeNode node in this._currentTree.Nodes)
			{
				if (node.Nodes.ContainsKey(key))
				{
					// This is the node shown above the container, taken before removal. When there
					// is none, the container itself is selected.
					TreeNodeBase selectedNode = node.PrevVisibleNode as TreeNodeBase;
					node.Nodes.RemoveByKey(key);
					this.NodeAccessor.SelectedNode = selectedNode ?? (TreeNodeBase)node;
					break;
				}
			}
		}

		/// <summary>
		/// Selects the policy node by guid. Only when GPOController then has a current object does
		/// it switch that controller to its first tab and select the plugin node, in that order.
		/// </summary>
		public void JumpOnGpo(Guid guidToFind)
		{
			JumpOnNode(guidToFind.ToString());
			GPOController gpoController = ControllerFactory.GetInstance<GPOController>();

			if ((gpoController == null) || (gpoController.Current == null))
			{
				return;
			}

			gpoController.SwitchTab(0);
			NodeAccessor.SelectPluginNode();
		}

		public void JumpOnNode(string key)
		{
			NodeAccessor.SelectedNode = GetNodeFromId(_currentTree, key);
		}

		/// <summary>
		/// Searches every descendant by node key (Name), not the root node itself, and returns the
		/// first match. Returns null when nothing matches or the match is not a TreeNodeBase.
		/// </summary>
		public static TreeNodeBase GetNodeFromId(TreeNode rootNode, string id)
		{
			var matches = rootNode.Nodes.Find(id, true);
			return matches.Length > 0 ? matches[0] as TreeNodeBase : null;
		}

		public Properties GetProperties()
		{
			return null;
		}

		public void DisplayDetails(TreeNodeBase currentNode, GroupBox parentContainer)
		{
			if ((this._panel != null) && (parentContainer != null) && (parentContainer.Control != this._panel))
			{
				parentContainer.Control = this._panel;
			}

			if (parentContainer != null)
			{
				parentContainer.Image = Shared.policy_settings_policies;

				// The full path label can be read only while the node is attached to a tree view.
				if (currentNode.TreeView != null)
				{
					parentContainer.Label = currentNode.FullPathWithUpperCase;
				}

				parentContainer.Control = null;
			}
		}

		public void SetupImages(ImageList imageList)
		{
			GPOContainerController._agentConfigurationImageIndex =
				Utils.AddResourceImage(imageList, "policy_settings_dynamic_settings");
			GPOContainerController._cipherImageIndex =
				Utils.AddResourceImage(imageList, "policy_settings_encryption_settings");
			GPOContainerController._scriptsImageIndex =
				Utils.AddResourceImage(imageList, "policy_script_settings");
			GPOContainerController._serverConfigurationImageIndex =
				Utils.AddResourceImage(imageList, "environment_server_settings");
			GPOContainerController._temporaryActionsImageIndex =
				Utils.AddResourceImage(imageList, "policy_settings_static_settings");
			GPOContainerController._securityPolicyImageIndex =
				Utils.AddResourceImage(imageList, "policy_settings_security_settings");
			GPOContainerController._globalImageIndex =
				Utils.AddResourceImage(imageList, "policy_settings_policies");
		}

		/// <summary>
		/// Test, Action and any type without its own image get the global policies image.
		/// </summary>
		private static int GetGpoImageIndex(GpoType gpoType)
		{
			switch (gpoType)
			{
				case GpoType.AgentConfiguration:
					return GPOContainerController._agentConfigurationImageIndex;
				case GpoType.Cipher:
					return GPOContainerController._cipherImageIndex;
				case GpoType.Script:
					return GPOContainerController._scriptsImageIndex;
				case GpoType.ServerConfiguration:
					return GPOContainerController._serverConfigurationImageIndex;
				case GpoType.TemporaryActions:
					return GPOContainerController._temporaryActionsImageIndex;
				case GpoType.SecurityPolicy:
					return GPOContainerController._securityPolicyImageIndex;
				default:
					return GPOContainerController._globalImageIndex;
			}
		}

		public void CollapseAll()
		{
			if (this._currentTree == null)
			{
				return;
			}

			foreach (TreeNode node in this._currentTree.Nodes)
			{
				node.Collapse();
			}
		}

		public void ExpandAll()
		{
			if (this._currentTree == null)
			{
				return;
			}

			this._currentTree.ExpandAll();
		}

		/// <summary>
		/// Called for a newly added policy. If a node with the policy's guid key exists, its tag is
		/// pointed at the new object; otherwise a node is created and added under the container
		/// keyed by the policy type. When called off the UI thread the add goes through the tree's
		/// Invoke, and selection is skipped whenever NodeAccessor needs an invoke.
		/// </summary>
		private void CreateGpoNode(SKGpo gpo)
		{
			if ((gpo == null) || (this._currentTree == null))
			{
				return;
			}

			TreeNodeBase gpoNode = GetNodeFromId(this._currentTree, gpo.Guid.ToString());

			if (gpoNode != null)
			{
				gpoNode.Tag = new NodeTag(ControllerFactory.GetInstance<GPOController>(), gpo, FilterState.NotFiltered);
			}
			else
			{
				GPOController controller = ControllerFactory.GetInstance<GPOController>();
				gpoNode = controller.Create(gpo);

				TreeNodeBase rootnode = GetNodeFromId(this._currentTree, gpo.GpoType.ToString());

				if ((rootnode != null) && (rootnode.TreeView != null))
				{
					if (rootnode.TreeView.InvokeRequired)
					{
						rootnode.TreeView.Invoke(new ThreadStart(() => rootnode.Nodes.Add(gpoNode)));
					}
					else
					{
						rootnode.Nodes.Add(gpoNode);
					}
				}
			}

			if (!this.NodeAccessor.InvokeRequired)
			{
				this.NodeAccessor.SelectedNode = gpoNode;
			}
		}

		/// <summary>
		/// Yields the node itself first, then each parent up to the root.
		/// </summary>
		private IEnumerable<TreeNode> GetNodeAncestors(TreeNode node)
		{
			while (node != null)
			{
				yield return node;
				node = node.Parent;
			}
		}

		/// <summary>
		/// Opens policy creation for the type of the nearest container at or above the selected
		/// node, for example Cipher when a policy under the Cipher container is selected. It falls
		/// back to SecurityPolicy when nothing is selected or no container is found.
		/// </summary>
		public void AddNewGpo()
		{
			GpoType gpoType = GpoType.SecurityPolicy;

			TreeNode selectedNode = this._currentTree?.TreeView?.SelectedNode;

			if (selectedNode != null)
			{
				var information = GetNodeAncestors(selectedNode)
					.Select(n => n.Tag).OfType<NodeTag>().Select(t => t.Object).OfType<GpoContainerInformation>()
					.FirstOrDefault();

				if (information != null)
				{
					gpoType = information.GpoType;
				}
			}

			var controller = ControllerFactory.GetInstance<GpoCreationController>();

			controller.AddNewGpo(gpoType);
		}

		private void menuItemNewGPO_Click(object sender, EventArgs e)
		{
			AddNewGpo();
		}

		/// <summary>
		/// Enables the new-policy item only while the current environment's license runs past
		/// database time and the user holds permission for at least one policy type.
		/// </summary>
		private void Menu_Popup(object sender, EventArgs e)
		{
			bool globallyLicenseIsExpired = true;

			DateTime databaseTime = StoredProcedures.GetDatabaseTime(Core.Instance.DatabaseConnection);

			if (LicenseManager.Instance.GetExpired(this._currentInformation.Environment.Guid) > databaseTime)
			{
				globallyLicenseIsExpired = false;
			}

			this.menuItemNewGPO.Enabled = ((!globallyLicenseIsExpired) && this.CanCurrentUserEditGpo());
		}

		/// <summary>
		/// Returns true when any direct child has the given expansion state and carries an SKEntity
		/// in its NodeTag. A null node gives false.
		/// </summary>
		private static bool CheckExpandedNode(TreeNode treeView, bool expanded)
		{
			if (treeView == null)
			{
				return false;
			}

			foreach (TreeNode node in treeView.Nodes)
			{
				var tag = node.Tag as NodeTag;

				if ((node.IsExpanded == expanded) && (tag != null) && tag.Object is SKEntity)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Sort order of type containers among siblings; containers whose type is missing here sort
		/// after ranked ones.
		/// </summary>
		public static readonly Dictionary<GpoType, int> GpoTypeRanks = new Dictionary<GpoType, int>
		{
			{GpoType.ServerConfiguration, 0},
			{GpoType.AgentConfiguration, 1},
			{GpoType.TemporaryActions, 2},
			{GpoType.SecurityPolicy, 3},
			{GpoType.Cipher, 4},
			{GpoType.Script, 5},
			{GpoType.Test, 6},
			{GpoType.Action, 7}
		};

		/// <summary>
		/// Sibling order, checked in this sequence: a certificate store comes before anything else,
		/// then any non-policy object before policies, with policies ordered by name in the current
		/// culture. Next come containers by GpoTypeRanks, ahead of other objects, then the script
		/// node, then the file node, then non-null objects by ToString text. Under the global root
		/// this gives the type containers, then the script node, then the file node.
		/// </summary>
		public int Compare(object x, object y)
		{
			var xCertificateStore = x as SKCertificateStore;
			var yCertificateStore = y as SKCertificateStore;

			if ((xCertificateStore != null) || (yCertificateStore != null))
			{
				if (xCertificateStore == null)
				{
					return 1;
				}

				return -1;
			}

			var xGpo = x as SKGpo;
			var yGpo = y as SKGpo;

			if ((xGpo != null) || (yGpo != null))
			{
				if (xGpo == null)
				{
					return -1;
				}

				if (yGpo == null)
				{
					return 1;
				}

				return string.Compare(xGpo.Name, yGpo.Name, false, Application.CurrentCulture);
			}

			var xCatagory = x as GpoContainerInformation;
			var yCatagory = y as GpoContainerInformation;

			if ((xCatagory != null) || (yCatagory != null))
			{
				if ((xCatagory == null) || !GpoTypeRanks.ContainsKey(xCatagory.GpoType))
				{
					return 1;
				}

				if ((yCatagory == null) || !GpoTypeRanks.ContainsKey(yCatagory.GpoType))
				{
					return -1;
				}

				return GpoTypeRanks[xCatagory.GpoType].CompareTo(GpoTypeRanks[yCatagory.GpoType]);
			}

			if (x is FileContainerInformation)
			{
				return 1;
			}

			if (y is FileContainerInformation)
			{
				return -1;
			}

			if (x is DummyStatement)
			{
				return -1;
			}

			if (y is DummyStatement)
			{
				return 1;
			}

			if (x == null)
			{
				return 1;
			}

			if (y == null)
			{
				return -1;
			}

			return string.Compare(x.ToString(), y.ToString(), false, Application.CurrentCulture);
		}

		/// <summary>
		/// Fills Permissions from Core on first use. Returns true as soon as any policy type is
		/// permitted, not only a specific one.
		/// </summary>
		public bool CanCurrentUserEditGpo()
		{
			var displayPanel = false;

			if (this.Permissions == null)
			{
				this.Permissions = Core.Instance.Permissions;
			}

			foreach (GpoType gpoType in Enum.GetValues(typeof(GpoType)))
			{
				if (this.Permissions.IsPermitted(Gpo.GpoTypeToPermission(gpoType)))
				{
					displayPanel = true;
					break;
				}
			}

			return displayPanel;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.menuItemNewGPO = new MenuItem();
			this.Menu = new ContextMenu();
			this.SuspendLayout();

			this.menuItemNewGPO.Index = 0;
			this.menuItemNewGPO.Text = "Add GPO";
			this.menuItemNewGPO.Click += this.menuItemNewGPO_Click;

			this.Menu.MenuItems.AddRange(new MenuItem[] { this.menuItemNewGPO });
			this.Menu.Popup += this.Menu_Popup;

			this.AutoScaleDimensions = new SizeF(7F, 15F);
			this.Name = "GPOContainerController";
			this.Size = new Size(150, 509);
			this.ResumeLayout(false);
		}
	}
}
