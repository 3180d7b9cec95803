/*
 * A WinForms control that shows a two-node category tree on the left and, on the right, either a
 * general settings panel or a kernel firewall panel for one SKSystemBehavior. Setting Object
 * stores the behavior, hooks its LokiChanged event, hands the object to both child panels and then
 * rebuilds the tree. The kernel node's look and selectability follow the Loki value, which is kept
 * in the node's Tag and checked by both select handlers. Module, Locked and CanBrowseItem are
 * written to both child panels but read from whichever panel is current. SearchByObject picks a
 * panel from the type of the object at the given level and passes the search on to it.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows.Forms;

using Menu = DalsaVio._Localization.Messages;
using Resources = DalsaVio._Resources.Shared;
using Drawing = System.Drawing;
using Colors = DalsaVio._Controls.Drawing.Colors;
using ComponentModel = DalsaVio.ComponentModel;
using Enums = DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.Enums;
using DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration;
using DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.KernelComponents;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel;
using DalsaVio._Controls;
using DalsaVio.VelraBex.Interfaces;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.SystemBehaviorMainPanel
{
	public class SystemBehaviorMainPanel : SkyUserControl, IBrowsableListView, IObjectBrowsable
	{
		/// <summary>
		/// Both nodes are null until the first valid Object set runs UpdateGroups, and they are
		/// replaced on every rebuild.
		/// </summary>
		private TreeNode _kernelComponentsNode = null;
		private TreeNode _generalSettingsNode = null;

		/// <summary>
		/// Target of the property getters and of SearchByObject forwarding; it starts as the
		/// general settings panel.
		/// </summary>
		private IBrowsableListView _currentPanel = null;
		private SKSystemBehavior _currentSystemBehavior = null;

		/// <summary>
		/// These indices match the order the images are added in DalsavioLoadComponent: general
		/// settings first, kernel second.
		/// </summary>
		private const int GeneralSettingImageIndex = 0;
		private const int KernelImageIndex = 1;

		public SystemBehaviorMainPanel()
		{
			InitializeComponent();
			DalsavioLoadComponent();

			_currentPanel = systemBehaviorGeneralSettings;
		}

		void DalsavioLoadComponent()
		{
			this.BackColor = Drawing.Color.Transparent;

			SystemBehaviorGroupBox.Label = Menu.GetString("__g_gpo_tab_SystemBehavior__", true);
			_CategoriesImageList.Images.Add(Resources.generic_action_settings);
			_CategoriesImageList.Images.Add(Resources.policy_settings_kernel);
		}

		public void SearchByObject(Collection<object> objects, int level, long rid)
		{
			// The level is one-based, so level 3 reads objects[2], and that decremented value 2 is
			// what the child panel receives.
			level--;

			object newObject = objects[level];
			// The checks are independent; if no type matches, the previous _currentPanel still
			// receives the search.
			if (newObject is SystemBehaviorControl) {
				_currentPanel = this.systemBehaviorGeneralSettings;
				this.SystemBehaviorComponentsTreeview.SelectedNode = _generalSettingsNode;
			}

			if (newObject is ProcessBehaviorControl) {
				_currentPanel = this.systemBehaviorGeneralSettings;
				this.SystemBehaviorComponentsTreeview.SelectedNode = _generalSettingsNode;
			}

			if (newObject is KernelRuleCollection) {
				_currentPanel = this.systemBehaviorKernelFirewall;
				this.SystemBehaviorComponentsTreeview.SelectedNode = _kernelComponentsNode;
			}

			// The search is forwarded only when the chosen panel also implements IObjectBrowsable.
			IObjectBrowsable objectBrowsable = _currentPanel as IObjectBrowsable;
			if (objectBrowsable != null)
				objectBrowsable.SearchByObject(objects, level, rid);
		}

		void SystemBehaviorControlLokiChanged(object sender, System.EventArgs e)
		{
			SystemBehaviorControl systemBehaviorControl = sender as SystemBehaviorControl;
			if (systemBehaviorControl == null)
				return;

			SetKernelNodeState(systemBehaviorControl.Loki);

			// The selection is cleared whenever the kernel node was selected, whatever the new
			// value is.
			if (SystemBehaviorComponentsTreeview.SelectedNode == _kernelComponentsNode)
				SystemBehaviorComponentsTreeview.SelectedNode = null;
		}

		/// <summary>
		/// The node's Name is the key passed to Add in UpdateGroups, so rebuilding Text from Name
		/// keeps repeated calls from stacking the disabled suffix. The node must already sit in a
		/// TreeView, because its font is derived from TreeView.Font.
		/// </summary>
		void SetKernelNodeState(Enums.EKernelProtection value)
		{
			_kernelComponentsNode.ForeColor = (Enums.EKernelProtection.Disabled == value) ? Colors.GrayText : Colors.ControlText;
			_kernelComponentsNode.ToolTipText = (Enums.EKernelProtection.Disabled == value) ? Menu.GetString("__g_desc_kernelfirewall_tooltip_disabled__", true) : "";
			_kernelComponentsNode.Tag = value;

			if (Enums.EKernelProtection.Disabled == value) {
				this._kernelComponentsNode.NodeFont = new Drawing.Font(this._kernelComponentsNode.TreeView.Font, Drawing.FontStyle.Italic);
				this._kernelComponentsNode.Text = $"{_kernelComponentsNode.Name} ({Menu.GetString("__enum_disabled__", true)})";
			}
			else {
				this._kernelComponentsNode.NodeFont = new Drawing.Font(this._kernelComponentsNode.TreeView.Font, Drawing.FontStyle.Regular);
				this._kernelComponentsNode.Text = _kernelComponentsNode.Name;
			}
		}

		void UpdateGroups()
		{
			// The selected path is saved before Clear so that the same category can be reselected
			// after the nodes are recreated.
			List<string> nodeHierachy = this.SystemBehaviorComponentsTreeview.GetSelectedNodeFullPath();

			TreeNodeCollection groupNodes = SystemBehaviorComponentsTreeview.Nodes;
			groupNodes.Clear();

			_generalSettingsNode = groupNodes.Add(Menu.GetString("__g_label_general_settings_protection", true), Menu.GetString("__g_desc_generalsettings__", true), 0, 0);
			_kernelComponentsNode = groupNodes.Add(Menu.GetString("__g_desc_kernelfirewall__", true), Menu.GetString("__g_desc_kernelfirewall__", true), 1, 1);

			// This runs right after creation so that Tag holds a value before any select handler
			// casts it; it relies on the Object setter having set _currentSystemBehavior.
			SetKernelNodeState(_currentSystemBehavior.SystemBehaviorControl.Loki);

			// Nodes[0] is the general settings node, passed as the fallback for the path lookup.
			this.SystemBehaviorComponentsTreeview.SelectNodeFromFullPath(nodeHierachy, SystemBehaviorComponentsTreeview.Nodes[0]);
		}

		void CategoriesTreeviewBeforeSelect(object sender, TreeViewCancelEventArgs e)
		{
			// A disabled kernel node cannot be selected; other nodes are never cancelled.
			if (e.Node == _kernelComponentsNode)
				e.Cancel = ((Enums.EKernelProtection)_kernelComponentsNode.Tag == Enums.EKernelProtection.Disabled);
		}

		void CategoriesTreeviewAfterSelect(object sender, TreeViewEventArgs e)
		{
			TreeNode selectedGroupNode = e.Node;

			if (selectedGroupNode == _generalSettingsNode) {
				_currentPanel = this.systemBehaviorGeneralSettings;
				this.systemBehaviorGeneralSettings.Show();
				this.systemBehaviorKernelFirewall.Hide();
				return;
			}

			if (selectedGroupNode == _kernelComponentsNode) {
				// If the kernel node is disabled, the visible panel and _currentPanel stay
				// unchanged.
				if ((Enums.EKernelProtection)_kernelComponentsNode.Tag != Enums.EKernelProtection.Disabled) {
					_currentPanel = this.systemBehaviorKernelFirewall;
					// The rule collection and object are pushed again each time the kernel panel
					// is shown.
					this.systemBehaviorKernelFirewall.CurrentRuleCollection = this._currentSystemBehavior.KernelRuleCollection;
					this.systemBehaviorKernelFirewall.Object = this._currentSystemBehavior;

					this.systemBehaviorGeneralSettings.Hide();
					this.systemBehaviorKernelFirewall.Show();
				}

				return;
			}
		}

		void SystemBehaviorCategoriesTreeviewNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			this.SystemBehaviorComponentsTreeview.SelectedNode = e.Node;
		}

		#region public
		#region IBrowsableListView

		[System.ComponentModel.Browsable(false)]
		public long Module
		{
			// Reads come from the panel in view, while writes go to both panels so that switching
			// keeps them in step.
			get { return _currentPanel.Module; }
			set
			{
				systemBehaviorGeneralSettings.Module = value;
				systemBehaviorKernelFirewall.Module = value;
			}
		}

		/// <summary>
		/// Fill panel with Object
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public object Object
		{
			set
			{
				// Null or any other type leaves _currentSystemBehavior null and returns before the
				// child panels or the tree are touched.
				_currentSystemBehavior = value as SKSystemBehavior;
				if (_currentSystemBehavior == null)
					return;

				// Loki changes then restyle the kernel node through
				// SystemBehaviorControlLokiChanged.
				_currentSystemBehavior.SystemBehaviorControl.LokiChanged += SystemBehaviorControlLokiChanged;
				this._currentPanel = this.systemBehaviorGeneralSettings;
				this.systemBehaviorGeneralSettings.Show();
				this.systemBehaviorKernelFirewall.Hide();

                systemBehaviorGeneralSettings.Object = value;
                systemBehaviorKernelFirewall.Object = value;

                // The tree is rebuilt last, so both panels already hold the object when the
                // restored selection raises AfterSelect.
                UpdateGroups();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool Locked
		{
			get { return _currentPanel.Locked; }
			set
			{
				systemBehaviorGeneralSettings.Locked = value;
				systemBehaviorKernelFirewall.Locked = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public DalsaVio.ComponentModel.BrowsableAttributeHandler CanBrowseItem
		{
			get { return _currentPanel.CanBrowseItem; }
			set
			{
				systemBehaviorGeneralSettings.CanBrowseItem = value;
				systemBehaviorKernelFirewall.CanBrowseItem = value;
			}
		}
		#endregion

		/// <summary>
		/// The explicit interface member routes IBrowsableListView.Show to the base control's Show.
		/// </summary>
		void IBrowsableListView.Show() => base.Show();
		#endregion

		#region Designer
		private System.ComponentModel.IContainer components = null;
		private GroupBoxContainer SystemBehaviorGroupBoxContainer;
		private DalsaVio._Controls.GroupBox SystemBehaviorGroupBox;
		private SplitterEx TreeviewDetailsSplittter;
		private Panel SystemBehaviorConfigurationPanel;
		private TreeViewEx SystemBehaviorComponentsTreeview;
		private ImageList _CategoriesImageList;
		private GeneralSettingPanel systemBehaviorGeneralSettings;
		private KernelFirewall systemBehaviorKernelFirewall;
		private SKControlBorder skControlBorder1;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Both child panels dock Fill inside SystemBehaviorConfigurationPanel and overlap, so only
		/// Show and Hide decide which one is visible.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.SystemBehaviorGroupBoxContainer = new GroupBoxContainer();
			this.SystemBehaviorGroupBox = new DalsaVio._Controls.GroupBox();
			this.SystemBehaviorComponentsTreeview = new TreeViewEx();
			this._CategoriesImageList = new ImageList(this.components);
			this.TreeviewDetailsSplittter = new SplitterEx();
			this.SystemBehaviorConfigurationPanel = new Panel();
			this.systemBehaviorKernelFirewall = new KernelFirewall();
			this.systemBehaviorGeneralSettings = new GeneralSettingPanel();
			this.skControlBorder1 = new SKControlBorder();
			this.SystemBehaviorGroupBoxContainer.SuspendLayout();
			this.SystemBehaviorGroupBox.SuspendLayout();
			this.SystemBehaviorConfigurationPanel.SuspendLayout();
			this.skControlBorder1.SuspendLayout();
			this.SuspendLayout();
			// 
			// SystemBehaviorGroupBoxContainer
			// 
			this.SystemBehaviorGroupBoxContainer.Controls.Add(this.SystemBehaviorGroupBox);
			this.SystemBehaviorGroupBoxContainer.Dock = DockStyle.Left;
			this.SystemBehaviorGroupBoxContainer.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] { this.SystemBehaviorGroupBox });
			this.SystemBehaviorGroupBoxContainer.Location = new Drawing.Point(0, 0);
			this.SystemBehaviorGroupBoxContainer.Name = "SystemBehaviorGroupBoxContainer";
			this.SystemBehaviorGroupBoxContainer.Size = new Drawing.Size(222, 524);
			this.SystemBehaviorGroupBoxContainer.TabIndex = 0;
			// 
			// SystemBehaviorGroupBox
			// 
			this.SystemBehaviorGroupBox.BackColor = Drawing.Color.Transparent;
			this.SystemBehaviorGroupBox.Controls.Add(this.skControlBorder1);
			this.SystemBehaviorGroupBox.Dock = DockStyle.Fill;
			this.SystemBehaviorGroupBox.Image = Resources.generic_action_system_settings;
			this.SystemBehaviorGroupBox.Label = "SystemBehavior";
			this.SystemBehaviorGroupBox.Location = new Drawing.Point(0, 0);
			this.SystemBehaviorGroupBox.Name = "SystemBehaviorGroupBox";
			this.SystemBehaviorGroupBox.Padding = new Padding(0, 28, 0, 0);
			this.SystemBehaviorGroupBox.Size = new Drawing.Size(222, 524);
			this.SystemBehaviorGroupBox.TabIndex = 1;
			// 
			// SystemBehaviorComponentsTreeview
			// 
			this.SystemBehaviorComponentsTreeview.BorderStyle = BorderStyle.None;
			this.SystemBehaviorComponentsTreeview.CustomNodeEditLabelEnabled = false;
			this.SystemBehaviorComponentsTreeview.Dock = DockStyle.Fill;
			this.SystemBehaviorComponentsTreeview.HideSelection = false;
			this.SystemBehaviorComponentsTreeview.ImageIndex = GeneralSettingImageIndex;
			this.SystemBehaviorComponentsTreeview.ImageList = this._CategoriesImageList;
			this.SystemBehaviorComponentsTreeview.ItemHeight = 18;
			this.SystemBehaviorComponentsTreeview.Location = new Drawing.Point(1, 1);
			this.SystemBehaviorComponentsTreeview.Name = "SystemBehaviorComponentsTreeview";
			this.SystemBehaviorComponentsTreeview.SelectedImageIndex = GeneralSettingImageIndex;
			this.SystemBehaviorComponentsTreeview.ShowLines = false;
			this.SystemBehaviorComponentsTreeview.ShowNodeToolTips = true;
			this.SystemBehaviorComponentsTreeview.Size = new Drawing.Size(220, 494);
			this.SystemBehaviorComponentsTreeview.TabIndex = 0;
			this.SystemBehaviorComponentsTreeview.BeforeSelect += new TreeViewCancelEventHandler(this.CategoriesTreeviewBeforeSelect);
			this.SystemBehaviorComponentsTreeview.AfterSelect += new TreeViewEventHandler(this.CategoriesTreeviewAfterSelect);
			this.SystemBehaviorComponentsTreeview.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.SystemBehaviorCategoriesTreeviewNodeMouseClick);
			// 
			// _CategoriesImageList
			// 
			this._CategoriesImageList.ColorDepth = ColorDepth.Depth8Bit;
			this._CategoriesImageList.ImageSize = new Drawing.Size(16, 16);
			this._CategoriesImageList.TransparentColor = Drawing.Color.Transparent;
			// 
			// TreeviewDetailsSplittter
			// 
			this.TreeviewDetailsSplittter.Location = new Drawing.Point(222, 0);
			this.TreeviewDetailsSplittter.MinExtra = 0;
			this.TreeviewDetailsSplittter.MinSize = 0;
			this.TreeviewDetailsSplittter.Name = "TreeviewDetailsSplittter";
			this.TreeviewDetailsSplittter.Size = new Drawing.Size(5, 524);
			this.TreeviewDetailsSplittter.TabIndex = 1;
			this.TreeviewDetailsSplittter.TabStop = false;
			// 
			// SystemBehaviorConfigurationPanel
			// 
			this.SystemBehaviorConfigurationPanel.Controls.Add(this.systemBehaviorKernelFirewall);
			this.SystemBehaviorConfigurationPanel.Controls.Add(this.systemBehaviorGeneralSettings);
			this.SystemBehaviorConfigurationPanel.Dock = DockStyle.Fill;
			this.SystemBehaviorConfigurationPanel.Location = new Drawing.Point(227, 0);
			this.SystemBehaviorConfigurationPanel.Name = "SystemBehaviorConfigurationPanel";
			this.SystemBehaviorConfigurationPanel.Size = new Drawing.Size(696, 524);
			this.SystemBehaviorConfigurationPanel.TabIndex = 2;
			// 
			// systemBehaviorKernelFirewall
			// 
			this.systemBehaviorKernelFirewall.BackColor = Drawing.Color.Transparent;
			this.systemBehaviorKernelFirewall.CanBrowseItem = null;
			this.systemBehaviorKernelFirewall.CurrentRuleCollection = null;
			this.systemBehaviorKernelFirewall.Dock = DockStyle.Fill;
			this.systemBehaviorKernelFirewall.ImageName = "policy_settings_kernel";
			this.systemBehaviorKernelFirewall.LoadingRank = 3;
			this.systemBehaviorKernelFirewall.Location = new Drawing.Point(0, 0);
			this.systemBehaviorKernelFirewall.Module = 0L;
			this.systemBehaviorKernelFirewall.Name = "systemBehaviorKernelFirewall";
			this.systemBehaviorKernelFirewall.Object = null;
			this.systemBehaviorKernelFirewall.Size = new Drawing.Size(696, 524);
			this.systemBehaviorKernelFirewall.TabIndex = 3;
			this.systemBehaviorKernelFirewall.ToolBarExButtonChangeStateToWarningVisible = false;
			this.systemBehaviorKernelFirewall.ToolBarExButtonChangeStateVisible = true;
			this.systemBehaviorKernelFirewall.UserMode = EUserMode.Administrator;
			// 
			// systemBehaviorGeneralSettings
			// 
			this.systemBehaviorGeneralSettings.BackColor = Drawing.Color.Transparent;
			this.systemBehaviorGeneralSettings.CanBrowseItem = null;
			this.systemBehaviorGeneralSettings.Dock = DockStyle.Fill;
			this.systemBehaviorGeneralSettings.Location = new Drawing.Point(0, 0);
			this.systemBehaviorGeneralSettings.Module = -1L;
			this.systemBehaviorGeneralSettings.Name = "systemBehaviorGeneralSettings";
			this.systemBehaviorGeneralSettings.Size = new Drawing.Size(696, 524);
			this.systemBehaviorGeneralSettings.TabIndex = 1;
			// 
			// skControlBorder1
			// 
			this.skControlBorder1.Controls.Add(this.SystemBehaviorComponentsTreeview);
			this.skControlBorder1.Dock = DockStyle.Fill;
			this.skControlBorder1.Location = new Drawing.Point(0, 28);
			this.skControlBorder1.Name = "skControlBorder1";
			this.skControlBorder1.Padding = new Padding(1);
			this.skControlBorder1.Size = new Drawing.Size(222, 496);
			this.skControlBorder1.TabIndex = 1;
			// 
			// SystemBehaviorMainPanel
			// 
			this.Controls.Add(this.SystemBehaviorConfigurationPanel);
			this.Controls.Add(this.TreeviewDetailsSplittter);
			this.Controls.Add(this.SystemBehaviorGroupBoxContainer);
			this.Name = "SystemBehaviorMainPanel";
			this.Size = new Drawing.Size(923, 524);
			this.SystemBehaviorGroupBoxContainer.ResumeLayout(false);
			this.SystemBehaviorGroupBox.ResumeLayout(false);
			this.SystemBehaviorConfigurationPanel.ResumeLayout(false);
			this.skControlBorder1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
