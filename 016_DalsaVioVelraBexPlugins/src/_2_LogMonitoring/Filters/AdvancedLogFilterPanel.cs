/*
 * Edits a tree of log filters: a tree view mirrors the RootFilter hierarchy of IFFilter containers
 * and leaf tests, and a property grid edits whichever node is selected. Each successful edit (add
 * container, add test, remove, drag-drop, property change, load) first changes the filter objects,
 * then rebuilds the whole tree through DisplayAdvancedFilter and raises FilterChanged. RootFilter
 * must be set before DisplayAdvancedFilter or any edit runs, because the rebuild reads its State
 * and Items. New tests come from RequestFilterTest subscribers, whose answer also sets the test
 * type a loaded file must match.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

using DalsaVio.ComponentModel;
using DalsaVio._Utils;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio.Utils.FileDialog;

namespace DalsaVio.VelraBex.Plugins._2_LogMonitoring.Filters
{
	public class AdvancedLogFilterPanel : SkyUserControl
	{
		#region Nested Types

		/// <summary>
		/// Handlers fill CurrentFilterTest; the panel reads it after raising the event, and null
		/// means no test was supplied.
		/// </summary>
		public class AdvancedFilterPanelRequestFilterTestEventArgs : EventArgs
		{
			public FilterTest CurrentFilterTest { get; set; }
		}
		#endregion

		#region Events
		/// <summary>
		/// AddTest and LoadFilter invoke this delegate directly. With no subscriber, adding tests
		/// does nothing and loading a non-empty file stops before the type check.
		/// </summary>
		EventHandler<AdvancedFilterPanelRequestFilterTestEventArgs> _RequestNewFilterTest = null;
		public event EventHandler<AdvancedFilterPanelRequestFilterTestEventArgs> RequestFilterTest
		{
			add { _RequestNewFilterTest += value; }
			remove { _RequestNewFilterTest -= value; }
		}

		EventHandler _FilterChanged = null;
		public event EventHandler FilterChanged
		{
			add { _FilterChanged += value; }
			remove { _FilterChanged -= value; }
		}
		/// <summary>
		/// Raised only after the filter objects have changed and the tree has been rebuilt, so
		/// listeners see the new state.
		/// </summary>
		private void OnFilterChanged()
		{
			if (_FilterChanged != null)
				_FilterChanged(this, EventArgs.Empty);
		}
		#endregion

		#region Properties
		IFFilter _RootFilter = null;
		public IFFilter RootFilter
		{
			get
			{
				return _RootFilter;
			}
			set
			{
				_RootFilter = value;
			}
		}
		#endregion

		#region Constructor
		public AdvancedLogFilterPanel()
		{
			InitializeComponent();
			DalsaVioLoadComponent();
			tbFilter.BackColor = Colors.Control;
		}
		/// <summary>
		/// Hooks the grid's browsability callback, attaches the context menu, registers the image
		/// keys that CreateAdvancedFilterNode looks up, and replaces the designer captions with
		/// localized strings.
		/// </summary>
		private void DalsaVioLoadComponent()
		{
			filterGridView.CanBrowseItem += new BrowsableAttributeHandler(IsBrowsableattrib);
			filterTreeView.ContextMenu = cmTreeview;
			// These keys must match the ones in CreateAdvancedFilterNode; for an unknown key
			// IndexOfKey returns -1 and the node gets no matching image.
			treeViewImageList.Images.Add("IfFilter", Shared.generic_action_settings);
			treeViewImageList.Images.Add("Filter", Shared.policy_script_test);
			tbtAddIFStatement.Text = Messages.GetString("__g_add_filter_container__");
			tbtAddTest.Text = Messages.GetString("__g_add_filter_test__");
			tbtRemove.Text = Messages.GetString("__g_tbutton_remove__");
			tbtSave.Text = Messages.GetString("__g_filter_save__");
			tbtLoad.Text = Messages.GetString("__g_filter_load__");
			cmiAddContainer.Text = Messages.GetString("__g_add_filter_container__");
			cmiAddTest.Text = Messages.GetString("__g_add_filter_test__");
			cmiRemove.Text = Messages.GetString("__g_tbutton_remove__");
		}
		#endregion
		
		/// <summary>
		/// Rebuilds the tree from scratch. Nodes are recreated, so the selection is remembered by
		/// node Name (the filter Guid string) and its parent's Name, then looked up again.
		/// </summary>
		public void DisplayAdvancedFilter()
		{
			// The root node is built before the tree is cleared; its activation comes only from
			// its own State.
			TreeNode rootNode = CreateAdvancedFilterNode(RootFilter, RootFilter.State == ELogState.Enabled);
			string selectedFilter = null;
			string selectedParentFilter = null;
			if (filterTreeView.SelectedNode != null)
			{
				selectedFilter = filterTreeView.SelectedNode.Name;
				if (filterTreeView.SelectedNode.Parent != null)
				{
					selectedParentFilter = filterTreeView.SelectedNode.Parent.Name;
				}
			}

			filterTreeView.Nodes.Clear();
			filterTreeView.Nodes.Add(rootNode);
			// Passing true lets AddSubItems fold in the root's own State as the first level of
			// activation.
			AddSubItems(rootNode, RootFilter, true);
			filterTreeView.ExpandAll();
			if (selectedFilter != null)
			{
				RestoreSelectedNode(selectedFilter, selectedParentFilter);
			}
		}

        /// <summary>
        /// Falls back step by step. If the parent Guid is no longer found exactly once, the root is
        /// selected; if the parent is found but the child is gone (for example just removed), the
        /// parent is selected.
        /// </summary>
        private void RestoreSelectedNode(string selectedLogFilter, string selectedParentLogFilter)
        {
            if (selectedParentLogFilter == null)
                // selectedLogFilter is the root already selected at the beginning of the method
                filterTreeView.SelectedNode = filterTreeView.Nodes[0];
            else
            {
                // Searches the whole tree and insists on exactly one match; zero or several
                // matches fall back to the root.
                TreeNode[] parentNodes = filterTreeView.Nodes.Find(selectedParentLogFilter, true);
                if (parentNodes.Length != 1)
                    filterTreeView.SelectedNode = filterTreeView.Nodes[0];
                else
                {
                    TreeNode[] logFilterNodes = parentNodes[0].Nodes.Find(selectedLogFilter, false);
                    if (logFilterNodes.Length != 1)
                        filterTreeView.SelectedNode = parentNodes[0];
                    else
                        filterTreeView.SelectedNode = logFilterNodes[0];
                }
            }
        }

        /// <summary>
        /// Returns the container that should receive a new item. A container node gives itself, a
        /// test node gives its parent's container, and a null or untagged node gives RootFilter.
        /// For example, a selected test inside container A yields A.
        /// </summary>
        public IFFilter GetParentFilter(TreeNode node)
        {
            if (node == null)
                return RootFilter;

            LogFilter logFilter = node.Tag as LogFilter;
            IFFilter parentFilter = null;
            if (logFilter == null)
                parentFilter = RootFilter;
            else
            {
                parentFilter = logFilter as IFFilter;
                if (parentFilter == null)
                    parentFilter = node.Parent.Tag as IFFilter;
            }
            return parentFilter;
        }

        public IFFilter GetSelectedParentFilter()
        {
            return GetParentFilter(filterTreeView.SelectedNode);
        }

		/// <summary>
		/// Styles a node from its filter. Inactive nodes are italic and gray, and leaves are bold,
		/// so a disabled test is drawn Italic|Bold in GrayText. Name holds the Guid for Find
		/// lookups, and Tag holds the filter object that every handler reads.
		/// </summary>
		private TreeNode CreateAdvancedFilterNode(LogFilter filter, bool isActivated)
		{
			IFFilter ifFilter = filter as IFFilter;

			int imageKey;
			if (filter is IFFilter)
				imageKey = treeViewImageList.Images.IndexOfKey("IfFilter");
			else
				imageKey = treeViewImageList.Images.IndexOfKey("Filter");

			FontStyle style = isActivated ? FontStyle.Regular : FontStyle.Italic;
			if (ifFilter == null) style |= FontStyle.Bold;

			TreeNode filterNode = new TreeNode(filter.Label, imageKey, imageKey);
			// Falls back to the tree view's font when the node has none of its own.
			filterNode.NodeFont = new Font(filterNode.NodeFont != null ? filterNode.NodeFont : filterTreeView.Font, style);

			if (isActivated == false)
				filterNode.ForeColor = Colors.GrayText;
			filterNode.Name = filter.Guid.ToString();
			filterNode.Tag = filter;

			return filterNode;
		}

		/// <summary>
		/// Recursively adds children. A node counts as active only when it and every container
		/// above it are Enabled. For example, an enabled test inside a disabled container is drawn
		/// gray and italic.
		/// </summary>
		private void AddSubItems(TreeNode ifNode, IFFilter ifFilter, bool isActivated)
		{
			if (ifNode == null || ifFilter == null || ifFilter.Items == null)
			{
				return;
			}

			// Folds this container's own state into the inherited flag before its children are
			// drawn.
			isActivated = isActivated && ifFilter.State == ELogState.Enabled;
			foreach (LogFilter filter in ifFilter.Items)
			{
				TreeNode filterNode = CreateAdvancedFilterNode(filter, isActivated && filter.State == ELogState.Enabled);
				ifNode.Nodes.Add(filterNode);
				LogFilter subFilter = filter as IFFilter;
				if (subFilter != null)
					AddSubItems(filterNode, subFilter as IFFilter, isActivated);
			}
		}

		/// <summary>
		/// Hides grid properties that do not apply to the test's current Info choice. It only ever
		/// sets Browsable to false, and names it does not list are left alone. For example, a
		/// SoftwareFilterTest with Info = Type shows LogType but hides AgentMode and Name.
		/// </summary>
		private void IsBrowsableattrib(object sender, BrowsableAttributeEventArgs e)
		{
			if (e == null) { return; }
			if (sender is SoftwareFilterTest)
			{
				SoftwareFilterTest filter = sender as SoftwareFilterTest;
				if (filter == null) { return; }
				switch (e.Name)
				{
					case "AgentMode":
						if (filter.Info != ESoftwareInfo.LogMode)
							e.Browsable = false;
						break;
					case "LogType":
						if (filter.Info != ESoftwareInfo.Type)
							e.Browsable = false;
						break;
					case "Name":
						if (filter.Info == ESoftwareInfo.Type || filter.Info == ESoftwareInfo.LogMode)
							e.Browsable = false;
						break;
				}
			}
			else if (sender is SystemFilterTest)
			{
				SystemFilterTest filter = sender as SystemFilterTest;
				if (filter == null) { return; }
				switch (e.Name)
				{
					case "AgentMode":
						if (filter.Info != ESystemInfo.HostName)
							e.Browsable = false;
						break;
					case "Name":
						if (filter.Info == ESystemInfo.HostName)
							e.Browsable = false;
						break;
				}
			}
			else if (sender is DeviceFilterTest)
			{
				DeviceFilterTest filter = sender as DeviceFilterTest;
				if (filter == null) { return; }
				switch (e.Name)
				{
					case "AgentMode":
						if (filter.Info != EDeviceInfo.LogMode)
							e.Browsable = false;
						break;
					case "Name":
						if (filter.Info == EDeviceInfo.LogMode)
							e.Browsable = false;
						break;
				}
			}
			else if (sender is NetworkFilterTest)
			{
				NetworkFilterTest filter = sender as NetworkFilterTest;
				if (filter == null) { return; }
				switch (e.Name)
				{
					case "AgentMode":
						if (filter.Info != ENetworkInfo.HostName)
							e.Browsable = false;
						break;
					case "Name":
						if (filter.Info == ENetworkInfo.HostName)
							e.Browsable = false;
						break;
				}
			}
		}

		#region Actions
		/// <summary>
		/// Appends a new IF_AND container to the selected container, or to the container holding
		/// the selected test. The rebuild then restores the previous selection.
		/// </summary>
		private void AddIfStatement()
		{
			IFFilter parentFilter = GetSelectedParentFilter();
			if (parentFilter == null)
				return;

			IFFilter newIfFilter = new IFFilter();
			newIfFilter.FilterType = ECondition.IF_AND;
			parentFilter.Items.Add(newIfFilter);

			DisplayAdvancedFilter();
			OnFilterChanged();
		}

		/// <summary>
		/// The subscriber creates the test and the panel only places it. After the rebuild, the new
		/// node is found by Guid and selected, which loads it into the grid through AfterSelect.
		/// </summary>
		private void AddTest()
		{
			if (_RequestNewFilterTest == null)
				return;

			IFFilter parentFilter = GetSelectedParentFilter();
			if (parentFilter == null)
				return;

			AdvancedFilterPanelRequestFilterTestEventArgs args = new AdvancedFilterPanelRequestFilterTestEventArgs();
			_RequestNewFilterTest(this, args);
			if (args.CurrentFilterTest == null)
				return;

			parentFilter.Items.Add(args.CurrentFilterTest);

			DisplayAdvancedFilter();
			TreeNode[] foundNodes = filterTreeView.Nodes.Find(args.CurrentFilterTest.Guid.ToString(), true);
			if (foundNodes.Length == 1)
			{
				filterTreeView.SelectedNode = foundNodes[0];
				filterTreeView.Focus();
			}
			OnFilterChanged();
		}

		/// <summary>
		/// The root cannot be removed because it has no parent node. Removing a container also
		/// drops everything beneath it, and the rebuild then selects the former parent because the
		/// removed Guid is no longer found.
		/// </summary>
		private void RemoveSelectedNode()
		{
			if (filterTreeView.SelectedNode == null || filterTreeView.SelectedNode.Parent == null) return;

			LogFilter selectedFilter = filterTreeView.SelectedNode.Tag as LogFilter;
			if (selectedFilter == null) return;

			IFFilter parentFilter = filterTreeView.SelectedNode.Parent.Tag as IFFilter;
			if (parentFilter == null) return;

			parentFilter.Items.Remove(selectedFilter);

			DisplayAdvancedFilter();
			OnFilterChanged();
		}

		/// <summary>
		/// Writes the whole root, not just the selection; any dialog result other than Cancel
		/// proceeds.
		/// </summary>
		private void SaveFilter()
		{
			using (SaveFileDialog dlg = FileDialogFactory.CreateSaveFileDialog())
			{
				dlg.Filter = string.Format(Messages.GetString("__all_files|(*.*)__"), "scef");
				if (dlg.ShowDialog(this) != DialogResult.Cancel)
				{
					XmlUtils.SaveConfiguration(_RootFilter, dlg.FileName);
				}
			}
		}

		/// <summary>
		/// A cancelled open dialog passes an empty name, which returns here. The file is parsed
		/// into a fresh IFFilter, so the current root changes only after the checks below pass.
		/// </summary>
		private void LoadFilter(string fileName)
		{
			if (string.IsNullOrWhiteSpace(fileName) || File.Exists(fileName) == false) return;

			IFFilter importedFilter = new IFFilter();
			XmlUtils.LoadConfiguration(importedFilter, fileName);

			// If imported filter has no item : warn user
			if (importedFilter.Items.Count == 0)
			{
				// An empty file clears the current root only when the user confirms.
				if(MessageBoxes.ShowWarningYesNo(this, "__g_warn_import_filter_empty__") == DialogResult.Yes)
				{
					_RootFilter.Items.Clear();
				}
				else
				{
					return;
				}
			}
			else // Current type and Imported filter type must be the same 
			{
				// Retrieve current filter type
				AdvancedFilterPanelRequestFilterTestEventArgs args = new AdvancedFilterPanelRequestFilterTestEventArgs();
				if (_RequestNewFilterTest != null)
					_RequestNewFilterTest(this, args);
				if (args.CurrentFilterTest == null)
					return;
				// The probe test from the handler is used only for its runtime type and is never
				// added to the tree.
				Type currentFilterTestType = args.CurrentFilterTest.GetType();

				// A file holding only empty containers yields null, which the next check accepts.
				Type importedFilterTestType = GetFilterType(importedFilter);

				if (currentFilterTestType == importedFilterTestType || importedFilterTestType == null)
				{
					// Items and settings are copied into the existing root rather than replacing
					// the reference, so anyone holding RootFilter sees the loaded content.
					_RootFilter.Items.Clear();
					_RootFilter.Items.AddRange(importedFilter.Items);
					_RootFilter.FilterType = importedFilter.FilterType;
					_RootFilter.State = importedFilter.State;
					_RootFilter.Expanded = importedFilter.Expanded;
				}
				else
				{
					MessageBoxes.ShowErrorOK_NoTranslate(this, Messages.FormatString("__g_error_filter_import_type_mismatch__", args.CurrentFilterTest.FilterLogType));
					return;
				}
			}

			Logger.Instance.LogUserMessage(Messages.GetString("__g_import_succeeded__"), eMessageSeverity.k_Success);
			DisplayAdvancedFilter();
			OnFilterChanged();
		}

		/// <summary>
		/// Searches depth-first for the type of the first leaf. For Items [empty container,
		/// container[SystemFilterTest]], the first container yields null, the loop continues, and
		/// SystemFilterTest is returned. Only that first leaf is compared.
		/// </summary>
		private Type GetFilterType(IFFilter rootFilter)
		{
			Type foundType = null;

			foreach (LogFilter filter in rootFilter.Items)
			{
				IFFilter ifFilter = filter as IFFilter;
				if (ifFilter != null)
				{
					foundType = GetFilterType(ifFilter);
				}
				else
					foundType = filter.GetType();

				if (foundType != null)
					break;
			}

			return foundType;
		}
		#endregion

		#region Event
		/// <summary>
		/// Selecting on right-click makes the context menu actions apply to the clicked node.
		/// </summary>
		private void filterTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			if (e.Button == MouseButtons.Right && e.Node != null)
			{
				filterTreeView.SelectedNode = e.Node;
			}
		}

		/// <summary>
		/// A grid edit may change a Label or State, which affects text and styling across the
		/// subtree, so the tree is rebuilt.
		/// </summary>
		private void filterGridView_ValueChanged(Object Sender, PropertyListViewChangedEventArgs e)
		{
			DisplayAdvancedFilter();
			OnFilterChanged();
		}

		/// <summary>
		/// The grid edits the selected filter object itself through the node's Tag.
		/// </summary>
		private void filterTreeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (filterTreeView.SelectedNode != null)
				filterGridView.Object = filterTreeView.SelectedNode.Tag;
			else
				filterGridView.Object = null;
		}

		private void tbtAddIFStatement_Click(object sender, EventArgs e)
		{
			AddIfStatement();
		}

		private void tbtAddTest_Click(object sender, EventArgs e)
		{
			AddTest();
		}

		private void tbtRemove_Click(object sender, EventArgs e)
		{
			RemoveSelectedNode();
		}

		/// <summary>
		/// Delete does the same as the Remove button.
		/// </summary>
		private void filterTreeView_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				RemoveSelectedNode();
			}
		}

		private void cmiAddContainer_Click(object sender, EventArgs e)
		{
			AddIfStatement();
		}

		private void cmiAddTest_Click(object sender, EventArgs e)
		{
			AddTest();
		}

		private void cmiRemove_Click(object sender, EventArgs e)
		{
			RemoveSelectedNode();
		}

		/// <summary>
		/// The root node cannot be dragged, and only a left-button drag starts a move.
		/// </summary>
		private void filterTreeView_ItemDrag(object sender, ItemDragEventArgs e)
		{
			TreeNode dragNode = e.Item as TreeNode;
			if (dragNode == null || dragNode == filterTreeView.Nodes[0]) { return; }

			if (e.Button == MouseButtons.Left)
			{
				DoDragDrop(dragNode, DragDropEffects.Move);
			}
		}

		/// <summary>
		/// Dropping onto a container appends the dragged item inside it; dropping onto a test
		/// inserts it before that test in the test's container. Drops onto the item itself or onto
		/// its own descendants are rejected.
		/// </summary>
		void filterTreeView_DragDrop(object sender, DragEventArgs e)
		{
			TreeNode dragNode = (e.Data as DataObject).GetData(typeof(TreeNode)) as TreeNode;

			if (dragNode == null || dragNode.Parent == null) { return; }

			LogFilter dragFilter = dragNode.Tag as LogFilter;
			if (dragFilter == null) return;

			// DragEventArgs gives screen coordinates; hit testing needs tree client coordinates.
			Point screenPoint = filterTreeView.PointToClient(new Point(e.X, e.Y));
			TreeViewHitTestInfo hit = filterTreeView.HitTest(screenPoint);

			if(hit == null || hit.Node == null || hit.Node == dragNode) { return; }
			// Moving a container into its own subtree would detach it from the root, so any
			// ancestor match cancels the drop.
			for (TreeNode ancestor = hit.Node.Parent; ancestor != null; ancestor = ancestor.Parent)
				if (ancestor == dragNode) { return; }

			LogFilter dropFilter = hit.Node.Tag as LogFilter;
			if (dropFilter == null) return;

			IFFilter dropFilterParent = GetParentFilter(hit.Node);

			LogFilter oldDragFilterParent = dragNode.Parent.Tag as LogFilter;
			if (oldDragFilterParent == null)
				return;

			// Remove the drag node from its current location
			oldDragFilterParent.Items.Remove(dragFilter);
			
			// GetParentFilter returns the node itself for a container, so equality means the drop
			// target is a container. Removal happens first, so the index is correct afterwards:
			// moving T from index 0 to before U at index 2 shifts U to 1, and the insert at 1 puts
			// T just before U.
			if(dropFilter != dropFilterParent)
			{
				// Insert the drag node at the drop location
				int newIndex = dropFilterParent.Items.IndexOf(dropFilter);
				dropFilterParent.Items.Insert(newIndex, dragFilter);
			}
			else
			{
				dropFilterParent.Items.Add(dragFilter);
			}

			DisplayAdvancedFilter();
			OnFilterChanged();
		}

		/// <summary>
		/// Offers Move only for tree nodes tagged with a LogFilter.
		/// </summary>
		void filterTreeView_DragOver(object sender, DragEventArgs e)
		{
			TreeNode dragNode = (e.Data as DataObject).GetData(typeof(TreeNode)) as TreeNode;
			if (dragNode != null && dragNode.Tag is LogFilter)
				e.Effect = DragDropEffects.Move;
			else
				e.Effect = DragDropEffects.None;
		}

		private void tbtSave_Click(object sender, EventArgs e)
		{
			SaveFilter();
		}

		/// <summary>
		/// The dialog is disposed before loading, and a cancel leaves fileName empty, which
		/// LoadFilter ignores.
		/// </summary>
		private void tbtLoad_Click(object sender, EventArgs e)
		{
			string fileName = string.Empty;
			using (OpenFileDialog dlg = FileDialogFactory.CreateOpenFileDialog())
			{
				dlg.Filter = string.Format(Messages.GetString("__all_files|(*.*)__"), "scef");
				if (dlg.ShowDialog(this) != DialogResult.Cancel)
				{
					fileName = dlg.FileName;
				}
			}
			LoadFilter(fileName);
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Releases the designer-created components, such as the image list.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
			
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedLogFilterPanel));
			this.filterTreeView = new DalsaVio._Controls.ThemedTreeView();
			this.treeViewImageList = new System.Windows.Forms.ImageList(this.components);
			this.filterGridView = new DalsaVio._Controls.PropertyGridView();
			this.splitterEx1 = new DalsaVio._Controls.SplitterEx();
			this.tbFilter = new DalsaVio._Controls.ToolBarEx();
			this.tbtAddIFStatement = new DalsaVio._Controls.ToolBarExButton();
			this.tbtAddTest = new DalsaVio._Controls.ToolBarExButton();
			this.tbtRemove = new DalsaVio._Controls.ToolBarExButton();
			this.tbtSave = new DalsaVio._Controls.ToolBarExButton();
			this.tbtLoad = new DalsaVio._Controls.ToolBarExButton();
			this.cmTreeview = new System.Windows.Forms.ContextMenu();
			this.cmiAddContainer = new System.Windows.Forms.MenuItem();
			this.cmiAddTest = new System.Windows.Forms.MenuItem();
			this.cmiRemove = new System.Windows.Forms.MenuItem();
			this.skControlBorder1 = new DalsaVio._Controls.SKControlBorder();
			((System.ComponentModel.ISupportInitialize)(this.filterGridView)).BeginInit();
			this.skControlBorder1.SuspendLayout();
			this.SuspendLayout();
			// 
			// filterTreeView
			// 
			this.filterTreeView.AllowDrop = true;
			this.filterTreeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.filterTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.filterTreeView.HideSelection = false;
			this.filterTreeView.ImageIndex = 0;
			this.filterTreeView.ImageList = this.treeViewImageList;
			this.filterTreeView.Location = new System.Drawing.Point(1, 1);
			this.filterTreeView.Name = "filterTreeView";
			this.filterTreeView.SelectedImageIndex = 0;
			this.filterTreeView.Size = new System.Drawing.Size(550, 242);
			this.filterTreeView.TabIndex = 0;
			this.filterTreeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.filterTreeView_ItemDrag);
			this.filterTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.filterTreeView_AfterSelect);
			this.filterTreeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.filterTreeView_NodeMouseClick);
			this.filterTreeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.filterTreeView_DragDrop);
			this.filterTreeView.DragOver += new System.Windows.Forms.DragEventHandler(this.filterTreeView_DragOver);
			this.filterTreeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.filterTreeView_KeyDown);
			// 
			// treeViewImageList
			// 
			this.treeViewImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.treeViewImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.treeViewImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// filterGridView
			// 
			this.filterGridView.AutoResizeLastColumn = false;
			this.filterGridView.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
			this.filterGridView.CanBrowseItem = null;
			this.filterGridView.Categories = new System.Collections.ArrayList();
			this.filterGridView.Dock = System.Windows.Forms.DockStyle.Left;
			this.filterGridView.DrawHorizontalGridLines = false;
			this.filterGridView.Items = new System.Collections.ArrayList();
			this.filterGridView.Location = new System.Drawing.Point(0, 25);
			this.filterGridView.Module = -1;
			this.filterGridView.Name = "filterGridView";
			this.filterGridView.Padding = new System.Windows.Forms.Padding(1, 24, 1, 1);
			this.filterGridView.Size = new System.Drawing.Size(380, 244);
			this.filterGridView.TabIndex = 1;
			this.filterGridView.TextBoxLimit = 1024;
			this.filterGridView.ValueChanged += new DalsaVio._Controls.PropertyListViewChangedDelegate(this.filterGridView_ValueChanged);
			// 
			// splitterEx1
			// 
			this.splitterEx1.Location = new System.Drawing.Point(380, 25);
			this.splitterEx1.MinExtra = 0;
			this.splitterEx1.MinSize = 0;
			this.splitterEx1.Name = "splitterEx1";
			this.splitterEx1.Size = new System.Drawing.Size(5, 244);
			this.splitterEx1.TabIndex = 2;
			this.splitterEx1.TabStop = false;
			// 
			// tbFilter
			// 
			this.tbFilter.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.tbtAddIFStatement,
            this.tbtAddTest,
            this.tbtRemove,
            this.tbtSave,
            this.tbtLoad});
			this.tbFilter.Dock = System.Windows.Forms.DockStyle.Top;
			this.tbFilter.DrawBorders = false;
			this.tbFilter.Location = new System.Drawing.Point(0, 0);
			this.tbFilter.Name = "tbFilter";
			this.tbFilter.Size = new System.Drawing.Size(937, 25);
			this.tbFilter.TabIndex = 3;
			// 
			// tbtAddIFStatement
			// 
			this.tbtAddIFStatement.Bounds = new System.Drawing.Rectangle(0, 1, 103, 24);
			this.tbtAddIFStatement.CheckImageName = "generic_action_settings";
			this.tbtAddIFStatement.ImageName = "generic_action_settings";
			this.tbtAddIFStatement.Parent = this.tbFilter;
			this.tbtAddIFStatement.Text = "Add operator";
			this.tbtAddIFStatement.Click += new System.EventHandler(this.tbtAddIFStatement_Click);
			// 
			// tbtAddTest
			// 
			this.tbtAddTest.Bounds = new System.Drawing.Rectangle(105, 1, 77, 24);
			this.tbtAddTest.CheckImageName = "policy_script_test";
			this.tbtAddTest.ImageName = "policy_script_test";
			this.tbtAddTest.Parent = this.tbFilter;
			this.tbtAddTest.Text = "Add test";
			this.tbtAddTest.Click += new System.EventHandler(this.tbtAddTest_Click);
			// 
			// tbtRemove
			// 
			this.tbtRemove.Bounds = new System.Drawing.Rectangle(184, 1, 76, 24);
			this.tbtRemove.CheckImageName = "generic_action_delete";
			this.tbtRemove.ImageName = "generic_action_delete";
			this.tbtRemove.Parent = this.tbFilter;
			this.tbtRemove.Text = "Remove";
			this.tbtRemove.Click += new System.EventHandler(this.tbtRemove_Click);
			// 
			// tbtSave
			// 
			this.tbtSave.Bounds = new System.Drawing.Rectangle(262, 1, 125, 24);
			this.tbtSave.CheckImageName = "generic_action_export";
			this.tbtSave.ImageName = "generic_action_export";
			this.tbtSave.Parent = this.tbFilter;
			this.tbtSave.Text = "Save current filter";
			this.tbtSave.Click += new System.EventHandler(this.tbtSave_Click);
			// 
			// tbtLoad
			// 
			this.tbtLoad.Bounds = new System.Drawing.Rectangle(389, 1, 86, 24);
			this.tbtLoad.CheckImageName = "generic_action_import";
			this.tbtLoad.ImageName = "generic_action_import";
			this.tbtLoad.Parent = this.tbFilter;
			this.tbtLoad.Text = "Load filter";
			this.tbtLoad.Click += new System.EventHandler(this.tbtLoad_Click);
			// 
			// cmTreeview
			// 
			this.cmTreeview.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.cmiAddContainer,
            this.cmiAddTest,
            this.cmiRemove});
			// 
			// cmiAddContainer
			// 
			this.cmiAddContainer.Index = 0;
			this.cmiAddContainer.Text = "cmiAddContainer";
			this.cmiAddContainer.Click += new System.EventHandler(this.cmiAddContainer_Click);
			// 
			// cmiAddTest
			// 
			this.cmiAddTest.Index = 1;
			this.cmiAddTest.Text = "cmiAddTest";
			this.cmiAddTest.Click += new System.EventHandler(this.cmiAddTest_Click);
			// 
			// cmiRemove
			// 
			this.cmiRemove.Index = 2;
			this.cmiRemove.Text = "cmiRemove";
			this.cmiRemove.Click += new System.EventHandler(this.cmiRemove_Click);
			// 
			// skControlBorder1
			// 
			this.skControlBorder1.Controls.Add(this.filterTreeView);
			this.skControlBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.skControlBorder1.Location = new System.Drawing.Point(385, 25);
			this.skControlBorder1.Name = "skControlBorder1";
			this.skControlBorder1.Padding = new System.Windows.Forms.Padding(1);
			this.skControlBorder1.Size = new System.Drawing.Size(552, 244);
			this.skControlBorder1.TabIndex = 4;
			// 
			// AdvancedLogFilterPanel
			// 
			this.Controls.Add(this.skControlBorder1);
			this.Controls.Add(this.splitterEx1);
			this.Controls.Add(this.filterGridView);
			this.Controls.Add(this.tbFilter);
			this.Name = "AdvancedLogFilterPanel";
			this.Size = new System.Drawing.Size(937, 269);
			((System.ComponentModel.ISupportInitialize)(this.filterGridView)).EndInit();
			this.skControlBorder1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private System.ComponentModel.IContainer components;
		private DalsaVio._Controls.ThemedTreeView filterTreeView;
		/// <summary>
		/// The grid writes straight into the selected filter, and its ValueChanged handler triggers
		/// the rebuild.
		/// </summary>
		private DalsaVio._Controls.PropertyGridView filterGridView;
		private DalsaVio._Controls.SplitterEx splitterEx1;
		private System.Windows.Forms.ImageList treeViewImageList;
		private DalsaVio._Controls.ToolBarEx tbFilter;
		private DalsaVio._Controls.ToolBarExButton tbtAddIFStatement;
		private DalsaVio._Controls.ToolBarExButton tbtAddTest;
		private DalsaVio._Controls.ToolBarExButton tbtRemove;
		private DalsaVio._Controls.ToolBarExButton tbtSave;
		private DalsaVio._Controls.ToolBarExButton tbtLoad;
		private System.Windows.Forms.ContextMenu cmTreeview;
		private System.Windows.Forms.MenuItem cmiAddContainer;
		private System.Windows.Forms.MenuItem cmiAddTest;
		private System.Windows.Forms.MenuItem cmiRemove;
		private DalsaVio._Controls.SKControlBorder skControlBorder1;
		#endregion
	}
}
