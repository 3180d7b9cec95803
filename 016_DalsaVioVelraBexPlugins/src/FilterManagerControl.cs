/*
 * Edits a tree of LogFilter objects in a TreeView, with a property grid showing the selected
 * filter. The Filters, Identifications and DeviceIDs setters keep the caller's collection as a
 * "parent" and edit a copy, built by calling the collection type's one-argument constructor with
 * that parent. The Filters setter runs Initialize, which gives the top-level filters a private
 * root and calls RefreshView. RefreshView rebuilds the tree from the copies and restores the
 * selection, then compares parent and copy filter strings to raise FilterChanged or ColorChanged.
 * Menu, key, check, property-grid and drag-drop handlers change the copies, can set two color
 * flags, and end in RefreshView, which clears those flags.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Reflection;

using DalsaVio._Utils;
using DalsaVio.ComponentModel;
using DalsaVio._Types;
using DalsaVio;
using Localization = DalsaVio._Localization.Messages;
using DalsaVio._Controls;
using GroupBox = DalsaVio._Controls.GroupBox;

namespace DalsaVio.VelraBex.Plugins
{
    /// <summary>
    /// ToolboxItem(false) keeps the control out of the designer toolbox; it is only created from
    /// code.
    /// </summary>
    [ToolboxItem(false)]
	public class FilterManagerControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TreeView treeView1;
		private DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
		private DalsaVio._Controls.GroupBox groupBox1;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItemAddFilter;
		private System.Windows.Forms.MenuItem menuItemAddIFAND;
		private System.Windows.Forms.MenuItem menuItemAddIFOR;
		private System.Windows.Forms.MenuItem menuItemAddCondition;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.MenuItem menuItemAddTest;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItemRemove;
		private DalsaVio._Controls.SplitterPanel splitterPanel1;
		private DalsaVio._Controls.PropertyGridView propertyGridView1;
		private DalsaVio._Controls.StaticImageList staticImageList1;
		private System.Windows.Forms.MenuItem menuItemAddColorFilter;

		/// <summary>
		/// Synthetic root whose Items is set to _Filters in Initialize, so every top-level filter
		/// has a non-null Parent. Drag-drop uses it as the drop target for LogFilterParent items,
		/// and RemoveSelectedItem removes through it.
		/// </summary>
		private LogFilter _Root = new LogFilter();
		/// <summary>
		/// Each "Parent" field keeps the collection the caller supplied; the matching field without
		/// that prefix holds the copy this control edits. RefreshView compares the two to decide
		/// which event to raise.
		/// </summary>
		private LogFilterCollection _ParentIdentifications = null;
		private LogFilterCollection _Identifications = null;
		private LogFilterCollection _ParentDeviceIDs = null;
		private LogFilterCollection _DeviceIDs = null;
		private LogFilterCollection _Parents = null;
		private LogFilterCollection _Filters = null;
		private System.Windows.Forms.MenuItem menuItemAddIdentificationTest;
		private System.Windows.Forms.MenuItem menuItemIdentificationAdd;
		private System.Windows.Forms.MenuItem menuItemIdentificationImport;
		private System.Windows.Forms.MenuItem menuItemIdentificationExport;

		/// <summary>
		/// Hidden keeps the designer from writing these runtime collections into
		/// InitializeComponent.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public LogFilterCollection ParentIdentifications	{ get { return _ParentIdentifications; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public LogFilterCollection Identifications			{
			get		{ return _Identifications;  }
			// Only the Filters setter calls Initialize, so set Identifications and DeviceIDs
			// before Filters, or they are not drawn until the next RefreshView.
			set		
			{
				try
				{
					_ParentIdentifications = value;
					// The runtime type of value must have a public constructor that takes the
					// source collection. If the result is not an IdentificationFilterCollection,
					// "as" gives null. A null value makes GetType throw, and the catch below logs
					// it.
					_Identifications = Activator.CreateInstance(value.GetType(),new Object[]{value}) as IdentificationFilterCollection;
				}
				catch (Exception exc)
				{
					// Failures are shown to the user as a modal exception instead of propagating
					// to the caller of the setter.
					Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
					_Identifications = null;
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public LogFilterCollection ParentDeviceIDs	{ get { return _ParentDeviceIDs; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public LogFilterCollection DeviceIDs			{
			get		{ return _DeviceIDs;  }
			set		
			{
				try
				{
					_ParentDeviceIDs = value;
					// Same copy scheme as Identifications, but the copy must be a
					// DeviceIDFilterCollection. RefreshView draws it only when _Filters is a
					// DeviceFilterCollection.
					_DeviceIDs = Activator.CreateInstance(value.GetType(),new Object[]{value}) as DeviceIDFilterCollection;
				}
				catch (Exception exc)
				{
					Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
					_ParentDeviceIDs = null;
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public LogFilterCollection Parents	{ get { return _Parents; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public LogFilterCollection Filters			{
			get		{ return _Filters;  }
			set		
			{
				try
				{
					_Parents = value;
					// The copy is kept as the base LogFilterCollection, so any collection type
					// with the copy constructor is accepted.
					_Filters = Activator.CreateInstance(value.GetType(),new Object[]{value}) as LogFilterCollection;
				}
				catch (Exception exc)
				{
					Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
					_Filters = null;
				}
				// Runs even when the copy failed, so the tree is cleared and the group label falls
				// back to the generic text.
				Initialize();
			}
		}

		/// <summary>
		/// Raised from RefreshView with the changed copy as sender and null arguments. At most one
		/// of these two events fires per refresh.
		/// </summary>
		public event EventHandler FilterChanged;
		public event EventHandler ColorChanged;

		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		protected void RefreshView()
		{
			try 
			{
				try
				{
					TreeNode	first = null;
					
					// The grid's object belongs to a node that is about to be discarded. Assigning
					// SelectedNode below raises AfterSelect, which fills the grid again.
					propertyGridView1.Object = null;

					// The selected filter object, not the node, is remembered, because all nodes
					// are recreated. RefreshNode returns the new node whose Tag is this same
					// object.
					LogFilter selected = null;
					if (treeView1.SelectedNode		!= null &&
						treeView1.SelectedNode.Tag	is LogFilter)
					{
						selected = treeView1.SelectedNode.Tag as LogFilter;
					}

					// Suppresses repainting while every node is removed and re-added; EndUpdate
					// below repaints once.
					treeView1.BeginUpdate();
					treeView1.Nodes.Clear();
					
						// Refresh "Identifications"

					TreeNode identifications = RefreshIdentification(treeView1.Nodes,_Identifications, selected);

						// Refresh "DeviceIDs"

					if (_Filters is DeviceFilterCollection)
					{
						// The device ID root is drawn only for device filter collections, after
						// the identification root.
						first = RefreshDevice(treeView1.Nodes,_DeviceIDs as DeviceIDFilterCollection, selected);
					}

						// Refresh "Filters"

					TreeNode	result = RefreshNodes(treeView1.Nodes, _Filters, selected);
					
						// Refresh for "DeviceIDFilterCollection"

					if (_Filters is DeviceFilterCollection)
					{
						// Selection priority is a match under the identification root, then under
						// the device root, then among the filters.
						identifications = identifications != null ? identifications : first;
					}

					identifications = identifications != null ? identifications : result;

					treeView1.EndUpdate();

					// When nothing matched, for example when no node was selected or the selected
					// node was one of the roots, which are not compared with selected, the first
					// top-level node is chosen.
					if (identifications == null &&
						treeView1.Nodes		!= null &&
						treeView1.Nodes.Count > 0)
					{
						treeView1.SelectedNode = treeView1.Nodes[0];
					}
					else
					{
						treeView1.SelectedNode = identifications;
					}

					// Events are raised only when both parent/copy pairs exist and FilterChanged
					// has a subscriber. The checks run in order and the first difference wins:
					// filters, identifications, device IDs, then the calls with true as second
					// argument or the color flags.
					if (_Parents	!= null &&
						_Filters	!= null &&
						_ParentIdentifications	!= null &&
						_Identifications		!= null &&
						FilterChanged != null)
					{
						// The first three comparisons pass false as the second ToFilterString
						// argument and raise FilterChanged. The last two pass true and raise
						// ColorChanged.
						if (String.Compare(_Parents.ToFilterString("AND",false),_Filters.ToFilterString("AND",false)) != 0)
						{
							FilterChanged(_Filters,null);
						}
						else if (String.Compare(_ParentIdentifications.ToFilterString("OR",false),_Identifications.ToFilterString("OR",false)) != 0)
						{
							FilterChanged(_Identifications,null);
						}
						else if (_ParentDeviceIDs != null && _DeviceIDs != null &&
									String.Compare(_ParentDeviceIDs.ToFilterString("OR",false),_DeviceIDs.ToFilterString("OR",false)) != 0)
						{
							FilterChanged(_DeviceIDs,null);
						}
						else if (String.Compare(_Parents.ToFilterString("AND",true),_Filters.ToFilterString("AND",true)) != 0 ||
									_filter_color_changed)
						{
							ColorChanged(_Filters,null);
						}
						else if (String.Compare(_ParentIdentifications.ToFilterString("AND",true),_Identifications.ToFilterString("AND",true)) != 0 ||
									_identification_color_changed)
						{
							ColorChanged(_Identifications,null);
						}
					}
				}
				catch (Exception exc)
				{
					Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
				}
			}
			finally
			{
				// Clearing in finally makes each flag apply to a single refresh, even when the
				// refresh threw and was logged.
				_filter_color_changed = false;
				_identification_color_changed = false;
			}
		}
		/// <summary>
		/// Builds the identification root node and its children, and returns the child node whose
		/// filter was selected before the rebuild, or null.
		/// </summary>
		private TreeNode RefreshIdentification(TreeNodeCollection nodes, LogFilterCollection identifications, LogFilter selected)
		{
			try 
			{
				if (identifications == null)	return null;
				// An empty collection gets a new IdentificationFilter, so the tree always shows an
				// identification root. This adds to the edited copy itself.
				if (identifications.Count <= 0)	identifications.Add(new IdentificationFilter());

				if (identifications.Count	<= 0)						return null;
				if (!(identifications[0]	is IdentificationFilter))	return null;

				IdentificationFilter	file = identifications[0] as IdentificationFilter;
				if (file == null) return null;

				// Image 4 is the "computer" bitmap, in the order the constructor adds them to
				// imageList1.
				TreeNode	first = new TreeNode(Localization.GetString("Identification Filter"),4,4);
					first.Tag		= file;
					first.Checked	= file.State == ELogState.Enabled ? true : false;
					// Adds straight to treeView1.Nodes; RefreshView passes that same collection as
					// nodes.
					treeView1.Nodes.Add(first);
				TreeNode	result = RefreshNodes(first.Nodes, file.Items, selected);
				
				// Expand and Collapse raise AfterExpand and AfterCollapse, which store the same
				// value back into Expanded.
				if (file.Expanded)	first.Expand();
				else				first.Collapse();

				return result;
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
			return null;
		}
		/// <summary>
		/// Mirrors RefreshIdentification for the device ID root. Image 6 is the "removable_media"
		/// bitmap.
		/// </summary>
		private TreeNode RefreshDevice(TreeNodeCollection nodes, DeviceIDFilterCollection deviceids, LogFilter selected)
		{
			try 
			{
				if (deviceids == null)	return null;
				if (deviceids.Count <= 0)	deviceids.Add(new DeviceIDFilter());

				if (deviceids.Count	<= 0)						return null;
				if (!(deviceids[0]	is DeviceIDFilter))	return null;

				DeviceIDFilter	file = deviceids[0] as DeviceIDFilter;
				if (file == null) return null;

				TreeNode	first = new TreeNode(Localization.GetString("Media Identification Filter"),6,6);
					first.Tag		= file;
					first.Checked	= file.State == ELogState.Enabled ? true : false;
					treeView1.Nodes.Add(first);
				TreeNode	result = RefreshNodes(first.Nodes, file.Items, selected);
				
				if (file.Expanded)	first.Expand();
				else				first.Collapse();

				return result;
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
			return null;
		}
		/// <summary>
		/// Returns the node of the last item whose subtree contains the selected filter. It returns
		/// null when selected is null or absent, since RefreshNode returns non-null only on a
		/// match.
		/// </summary>
		private TreeNode RefreshNodes(TreeNodeCollection nodes, DalsaVioCollectionBase items, LogFilter selected)
		{
			try 
			{
				if (items == null)	return null;

				TreeNode	first = null;
				TreeNode	tmp;

				foreach (LogFilter item in items)
				{
					tmp = RefreshNode(nodes, item, selected);
					if (tmp != null) first = tmp;
				}
				
				return first;
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
			return null;
		}	
		/// <summary>
		/// Creates one node, with checkbox and expansion taken from the filter, and recurses into
		/// item.Items.
		/// </summary>
		private TreeNode RefreshNode(TreeNodeCollection nodes, LogFilter item, LogFilter selected)
		{
			try 
			{
				if (item == null)	return null;

				// Indices follow the constructor's image order: 0 group, 1 firewall, 2 normal
				// rule, 3 camembert, 5 network card, 6 removable media. -1 means no image for any
				// other type.
				int i = -1;

				if (item is LogFilterParent)			i =  0;
				else if (item is IFFilter)				i =  1;
				else if (item is DeviceIDFilterTest)	i =  6;
				else if (item is IdentificationFilterTest)	i =  5;
				else if (item is FilterTest)			i =  2;
				else if (item is LogFilterColor)		i =  3;

				TreeNode	first = new TreeNode(item.Label,i,i);
					first.Tag		= item;
					first.Checked	= item.State == ELogState.Enabled ? true : false;
				nodes.Add(first);
				TreeNode	result = RefreshNodes(first.Nodes, item.Items, selected);
				
				if (item.Expanded)	first.Expand();
				else				first.Collapse();

				// A match on this item takes priority over a match found among its children.
				if (selected == item &&
					selected != null)
				{
					return first;
				}
				
				return result;
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
			return null;
		}
		public FilterManagerControl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Runs after InitializeComponent, so the localized menu texts replace the designer's
			// literal texts.
			DalsavioLoadComponent();

			try 
			{
				// The add order sets the image indices that RefreshNode, RefreshIdentification and
				// RefreshDevice rely on; inserting or reordering images shifts every icon.
				imageList1.Images.Add(StaticImageList._Images[(int)StaticImageList.eImages.group_1].Bitmap);
				imageList1.Images.Add(StaticImageList._Images[(int)StaticImageList.eImages.firewall].Bitmap);
				imageList1.Images.Add(StaticImageList._Images[(int)StaticImageList.eImages.normalrule].Bitmap);
				imageList1.Images.Add(StaticImageList._Images[(int)StaticImageList.eImages.camembert_1].Bitmap);
				imageList1.Images.Add(StaticImageList._Images[(int)StaticImageList.eImages.computer].Bitmap);
				imageList1.Images.Add(StaticImageList._Images[(int)StaticImageList.eImages.network_card].Bitmap);
				imageList1.Images.Add(StaticImageList._Images[(int)StaticImageList.eImages.removable_media].Bitmap);

				// Lets the grid hide rows that do not apply to the selected test; see
				// IsBrowsableattrib.
				propertyGridView1.CanBrowseItem = new BrowsableAttributeHandler(IsBrowsableattrib);
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}

			// _Filters is still null here, so this only sets the fallback label and builds an
			// empty tree.
			Initialize();
		}

		/// <summary>
		/// Can also be called by the owner to redraw after it changes the collections.
		/// </summary>
		public void Initialize()
		{
			try 
			{
				if (_Filters != null)
				{
					// Hanging _Filters under _Root means Parent-chain walks in removal and
					// drag-drop reach a container for top-level items.
					_Root.Items = _Filters;
					foreach (LogFilter item in _Filters)
					{
						item.Parent = _Root;
					}
				}
				// The label is picked from the runtime collection type, checked in this order. Any
				// other type, including null, gets the generic localized label.
				if (_Filters is SystemFilterCollection)
				{
					groupBox1.Label = Localization.GetString("System Filters :");
				}
				else if (_Filters is NetworkFilterCollection)
				{
					groupBox1.Label = Localization.GetString("Network Filters :");
				}
				else if (_Filters is SoftwareFilterCollection)
				{
					groupBox1.Label = Localization.GetString("Software Filters :");
				}
				else if (_Filters is DeviceFilterCollection)
				{
					groupBox1.Label = Localization.GetString("Device Filters :");
				}
				else
				{
					groupBox1.Label = Localization.GetString("__g_groupbox_logpanel3__");
				}
				groupBox1.Invalidate();
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
			RefreshView();
		}

		/// <summary>
		/// Menu texts come from localization keys. The Identification Filter submenu caption itself
		/// is not localized here.
		/// </summary>
		private void DalsavioLoadComponent()
		{
			menuItemIdentificationAdd.Text			= Localization.GetString("__g_m_add__");
			menuItemAddFilter.Text					= Localization.GetString("__g_m_addfilter__");
			menuItemAddColorFilter.Text				= Localization.GetString("__g_m_addcolorfilter__");
			menuItemAddTest.Text					= Localization.GetString("__g_m_addtest__");
			menuItemAddCondition.Text				= Localization.GetString("__g_m_addstatement__");
			menuItemIdentificationImport.Text		= Localization.GetString("__g_m_load__");
			menuItemAddIdentificationTest.Text		= Localization.GetString("__g_m_filteridentification__");
			menuItemIdentificationExport.Text		= Localization.GetString("__g_m_saveall__");
			menuItemRemove.Text						= Localization.GetString("__g_m_remove__");
			menuItemAddIFAND.Text					= Localization.GetString("__g_m_ifand__");
			menuItemAddIFOR.Text					= Localization.GetString("__g_m_ifor__");
		}
		/// <summary>
		/// Builds and wires all child controls. The tree, with checkboxes and drag-drop enabled,
		/// sits in a group box on the main side of a splitter, and the property grid is the
		/// splitter's command control on the left.
		/// </summary>
		private void InitializeComponent()
		{
			this.components		= new System.ComponentModel.Container();
			this.treeView1		= new System.Windows.Forms.TreeView();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItemAddIdentificationTest = new System.Windows.Forms.MenuItem();
			this.menuItemIdentificationAdd = new System.Windows.Forms.MenuItem();
			this.menuItemIdentificationImport = new System.Windows.Forms.MenuItem();
			this.menuItemIdentificationExport = new System.Windows.Forms.MenuItem();
			this.menuItemAddFilter = new System.Windows.Forms.MenuItem();
			this.menuItemAddColorFilter = new System.Windows.Forms.MenuItem();
			this.menuItemAddCondition = new System.Windows.Forms.MenuItem();
			this.menuItemAddIFAND = new System.Windows.Forms.MenuItem();
			this.menuItemAddIFOR = new System.Windows.Forms.MenuItem();
			this.menuItemAddTest = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItemRemove = new System.Windows.Forms.MenuItem();
			this.imageList1		= new System.Windows.Forms.ImageList(this.components);
			this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
			this.groupBox1 = new DalsaVio._Controls.GroupBox();
			this.splitterPanel1 = new DalsaVio._Controls.SplitterPanel();
			this.propertyGridView1 = new DalsaVio._Controls.PropertyGridView();
			this.staticImageList1 = new DalsaVio._Controls.StaticImageList();
			this.groupBoxContainer1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.splitterPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.propertyGridView1)).BeginInit();
			this.SuspendLayout();
			// 
			// treeView1
			// 
			this.treeView1.AllowDrop = true;
			this.treeView1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.treeView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.treeView1.CheckBoxes = true;
			this.treeView1.ContextMenu = this.contextMenu1;
			this.treeView1.FullRowSelect = true;
			this.treeView1.HideSelection = false;
			this.treeView1.HotTracking = true;
			this.treeView1.ImageList		= this.imageList1;
			this.treeView1.Indent = 19;
			this.treeView1.ItemHeight = 16;
			this.treeView1.Location = new System.Drawing.Point(3, 25);
			this.treeView1.Name = "treeView1";
			this.treeView1.Size = new System.Drawing.Size(396, 370);
			this.treeView1.TabIndex = 0;
			this.treeView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView1_KeyDown);
			this.treeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseDown);
			this.treeView1.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterExpand);
			this.treeView1.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterCollapse);
			this.treeView1.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterCheck);
			this.treeView1.DragOver += new System.Windows.Forms.DragEventHandler(this.treeView1_DragOver);
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			this.treeView1.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeView1_ItemDrag);
			this.treeView1.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView1_DragDrop);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemAddIdentificationTest,
                                                                                         this.menuItemAddFilter,
																						 this.menuItemAddColorFilter,
																						 this.menuItemAddCondition,
																						 this.menuItemAddTest,
																						 this.menuItem1,
																						 this.menuItemRemove});
			this.contextMenu1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
			// 
			// menuItemAddIdentificationTest
			// 
			this.menuItemAddIdentificationTest.Index = 0;
			this.menuItemAddIdentificationTest.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			                                                                        this.menuItemIdentificationAdd,
																					this.menuItemIdentificationImport,
																					this.menuItemIdentificationExport});
			this.menuItemAddIdentificationTest.Text = "Identification Filter";

			this.menuItemIdentificationAdd.Index = 0;
			this.menuItemIdentificationAdd.Text = "Add";
            this.menuItemIdentificationAdd.Click += new System.EventHandler(this.menuItemIdentificationAdd_Click);

			this.menuItemIdentificationImport.Index = 1;
			this.menuItemIdentificationImport.Text = "Load...";
			this.menuItemIdentificationImport.Click += new System.EventHandler(this.menuItemIdentificationImport_Click);

			this.menuItemIdentificationExport.Index = 2;
			this.menuItemIdentificationExport.Text = "Save all...";
            this.menuItemIdentificationExport.Click += new System.EventHandler(this.menuItemIdentificationExport_Click);

			// 
			// menuItemAddFilter
			// 
			this.menuItemAddFilter.Index = 1;
			this.menuItemAddFilter.Text = "Add Filter";
			this.menuItemAddFilter.Click += new System.EventHandler(this.menuItemAddFilter_Click);
			// 
			// menuItemAddColorFilter
			// 
			this.menuItemAddColorFilter.Index = 2;
			this.menuItemAddColorFilter.Text = "Add Color Filter";
			this.menuItemAddColorFilter.Click += new System.EventHandler(this.menuItemAddColorFilter_Click);
			// 
			// menuItemAddCondition
			// 
			this.menuItemAddCondition.Index = 3;
			this.menuItemAddCondition.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.menuItemAddIFAND,
																						  this.menuItemAddIFOR});
			this.menuItemAddCondition.Text = "Add Statement...";
			// 
			// menuItemAddIFAND
			// 
			this.menuItemAddIFAND.Index = 0;
			this.menuItemAddIFAND.Text = "IF AND";
			this.menuItemAddIFAND.Click += new System.EventHandler(this.menuItemAddIFAND_Click);
			// 
			// menuItemAddIFOR
			// 
			this.menuItemAddIFOR.Index = 1;
			this.menuItemAddIFOR.Text = "IF OR";
			this.menuItemAddIFOR.Click += new System.EventHandler(this.menuItemAddIFOR_Click);
			// 
			// menuItemAddTest
			// 
			this.menuItemAddTest.Index = 4;
			this.menuItemAddTest.Text = "Add Test";
			this.menuItemAddTest.Click += new System.EventHandler(this.menuItemAddTest_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 5;
			this.menuItem1.Text = "-";
			// 
			// menuItemRemove
			// 
			this.menuItemRemove.Index = 6;
			this.menuItemRemove.Text = "Remove";
			this.menuItemRemove.Click += new System.EventHandler(this.menuItemRemove_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// groupBoxContainer1
			// 
			this.groupBoxContainer1.Controls.Add(this.groupBox1);
			this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBoxContainer1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.groupBoxContainer1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
																					   this.groupBox1});
			this.groupBoxContainer1.Location = new System.Drawing.Point(256, 0);
			this.groupBoxContainer1.Name = "groupBoxContainer1";
			this.groupBoxContainer1.Size = new System.Drawing.Size(402, 397);
			this.groupBoxContainer1.TabIndex = 1;
			this.groupBoxContainer1.Text = "groupBoxContainer1";
			// 
			// groupBox1
			// 
			this.groupBox1.Control = this.treeView1;
			this.groupBox1.Controls.Add(this.treeView1);
			this.groupBox1.ImageIndex = (int)DalsaVio._Controls.StaticImageList.eImages.group_1;
			this.groupBox1.Label = "Filters :";
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(402, 397);
			this.groupBox1.TabIndex = 1;
			// 
			// splitterPanel1
			// 
			this.splitterPanel1.CommandControl = this.propertyGridView1;
			this.splitterPanel1.Controls.Add(this.groupBoxContainer1);
			this.splitterPanel1.Controls.Add(this.propertyGridView1);
			this.splitterPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitterPanel1.Location = new System.Drawing.Point(0, 0);
			this.splitterPanel1.MainControl = this.groupBoxContainer1;
			this.splitterPanel1.Name = "splitterPanel1";
			this.splitterPanel1.Size = new System.Drawing.Size(658, 397);
			this.splitterPanel1.SplitterSize = 6;
			this.splitterPanel1.TabIndex = 2;
			// 
			// propertyGridView1
			// 
			this.propertyGridView1.AutoScroll = true;
			this.propertyGridView1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.propertyGridView1.ColumnHeaderHeight = 0;
			this.propertyGridView1.Dock = System.Windows.Forms.DockStyle.Left;
			this.propertyGridView1.ImageList =this.staticImageList1 ;
			this.propertyGridView1.Location = new System.Drawing.Point(0, 0);
			this.propertyGridView1.Module = ((long)(-1));
			this.propertyGridView1.Name = "propertyGridView1";
			this.propertyGridView1.Size = new System.Drawing.Size(250, 397);
			this.propertyGridView1.TabIndex = 3;
			this.propertyGridView1.ValueChanged += new DalsaVio._Controls.PropertyListViewChangedDelegate(this.propertyGridView1_ValueChanged);
			this.propertyGridView1.ValueChanging += new DalsaVio._Controls.PropertyListViewChangingDelegate(this.propertyGridView1_ValueChanging);
			// 
			// staticImageList1
			// 
			this.staticImageList1.ImageSize = new System.Drawing.Size(16, 16);
			// 
			// FilterManagerControl
			// 
			this.Controls.Add(this.splitterPanel1);
			this.AutoScroll = true;
			this.Name = "FilterManagerControl";
			this.Size = new System.Drawing.Size(658, 397);
			this.groupBoxContainer1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.splitterPanel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.propertyGridView1)).EndInit();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Adds filter under the filter of the selected node if the parent/child pairing is
		/// allowed, otherwise returns silently. With no selected node nothing is added, but the
		/// view is still refreshed.
		/// </summary>
		private void AddItem(LogFilter filter)
		{
			try 
			{
				if (_Filters == null)	return;
				if (filter   == null)	return;

				if (treeView1.SelectedNode != null &&
					treeView1.SelectedNode.Tag	is LogFilter)
				{
					LogFilter item = treeView1.SelectedNode.Tag as LogFilter;
					if (item == null) return;

					// Set before the checks, so the target expands in the next rebuild even when
					// the add is rejected.
					item.Expanded = true;

					// IF statements go under a LogFilterParent or LogFilterColor at most once, at
					// index 0, or under another IFFilter without limit. Example: a parent with
					// children [Color] becomes [IF, Color]. A parent with no children falls
					// through to the Add below and becomes [IF].
					if (filter is IFFilter)
					{
						if (item is LogFilterParent ||
							item is LogFilterColor)
						{
							if (item is LogFilterColor &&
								item.State == ELogState.Enabled)
							{
								// Adding a statement under an enabled color filter changes the
								// color output, so ColorChanged is forced at the next refresh.
								_filter_color_changed = true;
							}
							if (item.Items == null ||
								item.Items.Count > 0)
							{
								if (item.Items[0] is IFFilter) return;
								filter.Parent = item;
								item.Items.Insert(0,filter);
								RefreshView();
								return;
							}
						}
						else
						{
							if (!(item is IFFilter)) return;
						}
					}
					else
					{
						if (filter is IFFilter &&
							!(item is IFFilter))	return;

						// Tests go only into a container of the matching kind: identification
						// tests under IdentificationFilter, device ID tests under DeviceIDFilter,
						// and all other tests under an IFFilter.
						if (filter is FilterTest)
						{
							if (filter is IdentificationFilterTest)
							{
								if (!(item is IdentificationFilter)) return;
							}
							else if (filter is DeviceIDFilterTest)
							{
								if (!(item is DeviceIDFilter)) return;
							}
							else
							{
								if (!(item is IFFilter))	return;
							}
						}
						else if (filter is LogFilterColor)
						{
							// Color filters go only directly under a LogFilterParent. If that
							// parent is enabled, ColorChanged is forced.
							if (!(item is LogFilterParent)) return;
							if (item.State == ELogState.Enabled)
							{
								_filter_color_changed = true;
							}
						}
					}
					// The parent link must be set as well as the collection entry; removal and
					// drag-drop follow Parent.
					filter.Parent = item;
					item.Items.Add(filter);
				}
				RefreshView();
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
		}
		/// <summary>
		/// Asks for confirmation, then detaches the selected filter from its parent, or from
		/// _Filters when it has no parent, and refreshes.
		/// </summary>
		private void RemoveSelectedItem()
		{
			try 
			{
				if (treeView1.SelectedNode == null ||
					!(treeView1.SelectedNode.Tag is LogFilter))
				{
					return;
				}
				LogFilter item = treeView1.SelectedNode.Tag as LogFilter;
				if (item == null) return;

				if ( MessageBoxes.ShowQuestionYesNo(this, Localization.GetString("Remove selected item(s) ?")) != DialogResult.Yes)
				{
					return;
				}

				// Selection moves to the previous sibling, or else the parent, before removal, so
				// RefreshView can reselect a filter that still exists.
				if (treeView1.SelectedNode.PrevNode != null)
				{
					treeView1.SelectedNode = treeView1.SelectedNode.PrevNode;
				}
				else
				{
					treeView1.SelectedNode = treeView1.SelectedNode.Parent;
				}

				// Filters added through Initialize or menuItemAddFilter have _Root as Parent, so
				// they take the else branch; _Root.Items is the same _Filters collection.
				if (item.Parent == null)
				{
					if (_Filters != null) _Filters.Remove(item);
					// Check if there is a "Color"	filter child
					if (item.State == ELogState.Enabled &&
						(item is LogFilterParent || item is IdentificationFilter) &&
						item.Items != null && item.Items.Count > 0)
					{
						foreach (LogFilter child in item.Items)
						{
							if (child != null && child.State != ELogState.Disabled)
							{
								if (child is LogFilterColor)
								{
									_filter_color_changed = true;
									break;
								}
								else if (child is IdentificationFilterTest)
								{
									_identification_color_changed = true;
									break;
								}	
							}
						}
					}
				}
				else
				{
					if (item.Parent.Items != null) item.Parent.Items.Remove(item);
					// Each case below forces ColorChanged when the removed piece affected enabled
					// color output: an enabled color filter under an enabled parent, an IF under
					// an enabled color filter, or an enabled identification test under an enabled
					// parent.
					if (item is LogFilterColor &&
						item.State == ELogState.Enabled &&
						item.Parent != null &&
						item.Parent.State == ELogState.Enabled)
					{
						_filter_color_changed = true;
					}
					if (item	is IFFilter			&&
						item.Parent	is LogFilterColor &&
						item.Parent != null &&
						item.Parent.State == ELogState.Enabled)
					{
						_filter_color_changed = true;
					}
					if (item is IdentificationFilterTest &&
						item.State == ELogState.Enabled &&
						item.Parent != null &&
						item.Parent.State == ELogState.Enabled)
					{
						_identification_color_changed = true;
					}
				}
			
				RefreshView();
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
		}
		/// <summary>
		/// Adds a new top-level filter at the end of _Filters, whatever is selected. _Filters.Type
		/// must name a LogFilter type with a parameterless constructor, otherwise the null result
		/// makes the next line throw and the catch logs it.
		/// </summary>
		private void menuItemAddFilter_Click(object sender, EventArgs e)
		{
			try 
			{
				if (_Filters == null) return;
			
				LogFilter filter = Activator.CreateInstance(_Filters.Type) as LogFilter;
				filter.Parent = _Root;
				_Filters.Add(filter);
				RefreshView();
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
		}
		private void menuItemAddColorFilter_Click(object sender, EventArgs e)
		{
			try 
			{
				if (_Filters == null) return;
				// AddItem places it only under a selected LogFilterParent.
				AddItem(new LogFilterColor());
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
		}
		private void menuItemAddIFAND_Click(object sender, EventArgs e)
		{
			try 
			{
				// The IF AND and IF OR handlers differ only in FilterType; AddItem decides where
				// the statement may go.
				IFFilter filter = new IFFilter();
				filter.FilterType = ECondition.IF_AND;
				AddItem(filter);
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
		}

		private void menuItemAddIFOR_Click(object sender, EventArgs e)
		{
			try 
			{
				IFFilter filter = new IFFilter();
				filter.FilterType = ECondition.IF_OR;
				AddItem(filter);
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
		}

		/// <summary>
		/// The test type matches the collection type. For any other collection type nothing is
		/// added.
		/// </summary>
		private void menuItemAddTest_Click(object sender, EventArgs e)
		{
			try 
			{
				if (_Filters == null) return;
				if (_Filters is SystemFilterCollection)
				{
					AddItem(new SystemFilterTest());
				}
				else if (_Filters is NetworkFilterCollection)
				{
					AddItem(new NetworkFilterTest());
				}
				else if (_Filters is SoftwareFilterCollection)
				{
					AddItem(new SoftwareFilterTest());
				}
				else if (_Filters is DeviceFilterCollection)
				{
					AddItem(new DeviceFilterTest());
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
		}

		private void menuItemRemove_Click(object sender, EventArgs e)
		{
			try 
			{
				RemoveSelectedItem();
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
		}

		/// <summary>
		/// Disables every item first, then enables only what AddItem and RemoveSelectedItem would
		/// accept for the selected node's filter type. "Add Filter" is always enabled because it
		/// ignores the selection.
		/// </summary>
		private void contextMenu1_Popup(object sender, EventArgs e)
		{
			try 
			{
				menuItemAddFilter.Enabled		= false;
				menuItemAddColorFilter.Enabled	= false;
				menuItemAddCondition.Enabled	= false;
				menuItemAddIFAND.Enabled		= false;
				menuItemAddIFOR.Enabled			= false;
				menuItemAddTest.Enabled			= false;
				menuItemRemove.Enabled			= false;
				menuItemAddIdentificationTest.Enabled				= false;

				menuItemAddFilter.Enabled		= true;
				if (treeView1.SelectedNode != null)
				{
					menuItemRemove.Enabled		= true;

					TreeNode node = treeView1.SelectedNode;
					if (node == null) return;

					if (node.Tag is LogFilterParent)
					{
						LogFilter item = node.Tag as LogFilter;
						if (item != null &&
							item.Items != null)
						{
							// Statements are offered under a parent only when it is empty or its
							// first child is a color filter. This matches AddItem's rule of a
							// single IF at index 0.
							if (item.Items.Count <= 0 ||
								item.Items.Count  > 0 && item.Items[0] is LogFilterColor)
							{
								menuItemAddCondition.Enabled= true;
								menuItemAddIFAND.Enabled	= true;
								menuItemAddIFOR.Enabled		= true;
							}
							// Color filters can always be added under a parent.
							menuItemAddColorFilter.Enabled	= true;
						}
					}
					else if (node.Tag is IFFilter)
					{
						menuItemAddCondition.Enabled= true;
						menuItemAddIFAND.Enabled	= true;
						menuItemAddIFOR.Enabled		= true;
					
						// Tests are offered only under IF statements, where AddItem puts ordinary
						// tests.
						menuItemAddTest.Enabled		= true;
					}
					else if (node.Tag is LogFilterColor)
					{
						LogFilter item = node.Tag as LogFilter;
						// A color filter is offered statements only while it has no children.
						if (item != null &&
							item.Items != null &&
							item.Items.Count <= 0)
						{
							menuItemAddCondition.Enabled= true;
							menuItemAddIFAND.Enabled	= true;
							menuItemAddIFOR.Enabled		= true;
						}
					}
					else if (node.Tag is IdentificationFilter
							|| node.Tag is DeviceIDFilter)
					{
						menuItemAddIdentificationTest.Enabled	= true;
						// Top-level identification and device ID roots cannot be removed, since
						// RefreshIdentification and RefreshDevice always rebuild one.
						if (node.Parent == null)
						{
							menuItemRemove.Enabled		= false;
						}
					}
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
		}

		private void treeView1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try 
			{
				// Mouse handling is delegated to a shared helper with a null third argument.
				DalsaVio.VelraBex._Controls.QuickLaunchCommandPanel.TreeViewMouseDown(sender as TreeView, e, null);
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
		}

		/// <summary>
		/// Sets _filter_color_changed when toggling filter affects color output. That happens for a
		/// color filter whose parent is enabled, whatever the filter's own new state, or for a
		/// parent that has at least one enabled color filter child.
		/// </summary>
		private void SetColorChanged(LogFilter filter)
		{
			try 
			{
				if (filter == null) return;
				if (filter is LogFilterColor &&
					filter.Parent != null &&
					filter.Parent.State == ELogState.Enabled)
				{
					_filter_color_changed = true;
					return;
				}
				if (filter is LogFilterParent &&
					filter.Items != null &&
					filter.Items.Count > 0)
				{
					// Check if there is a "Color"	filter child
					foreach (LogFilter child in filter.Items)
					{
						if (child != null &&
							child is LogFilterColor &&
							child.State == ELogState.Enabled)
						{
							_filter_color_changed = true;
							break;
						}
					}
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
		}

		private void treeView1_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			try 
			{
				if (e == null					||
					e.Node == null				||
					!(e.Node.Tag is LogFilter))
				{
					return;
				}
				LogFilter item = e.Node.Tag as LogFilter;
				if (item == null) return;
				// The checkbox is the only way State is changed from the tree. Checked maps to
				// Enabled and unchecked to Disabled.
				item.State = e.Node.Checked ? ELogState.Enabled : ELogState.Disabled;

				// Check if there is a "Color"	filter child
				SetColorChanged(item);
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
			finally
			{
				try 
				{
					// Runs in finally, so the rebuild and change events happen even when the
					// update threw. It rebuilds all nodes, including e.Node, inside this event.
					RefreshView();
				}
				catch (Exception exc)
				{
					Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
				}
			}
		}

		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			try 
			{
				if (e == null ||
					e.Node == null)
				{
					propertyGridView1.Object = null;
					return;
				}
				// The grid edits the filter object in the node's Tag directly, so edits change the
				// copy collections.
				propertyGridView1.Object = e.Node.Tag;
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
		}

		/// <summary>
		/// Cancels edits of lines whose owner is not a LogFilter. For System and Network tests with
		/// Info set to Rid, it requires the new Name text to parse as Int32.
		/// </summary>
		private void propertyGridView1_ValueChanging(object Sender, DalsaVio._Controls.PropertyListViewChangingEventArgs e)
		{
			try 
			{
				if (e	 == null	||
					e.Item == null	||
					e.Item.ParentLine == null	||
					!(e.Item.ParentLine.Tag is LogFilter))
				{
					e.Cancel = true;
					return;
				}
				if (!(e.Item.ParentLine.Tag is FilterTest))
				{
					return;
				}
				FilterTest test = e.Item.ParentLine.Tag as FilterTest;
				if (test == null) return;

				if (test is SystemFilterTest)
				{
					SystemFilterTest filter = test as SystemFilterTest;
					if (filter == null) return;
					if (filter.Info == ESystemInfo.Rid	&&
						String.Compare(e.Item.PropertyName.ToString(),"Name") == 0)
					{
						try 
						{
							// Only the success or failure of the parse is used. For example "512"
							// is accepted, while "abc", "" and "99999999999" (overflow) throw and
							// the edit is canceled.
							System.Int32.Parse(e.NewText);
						}
						catch
						{
							e.Cancel = true;
							return;
						}
					}
				}
				else if (test is NetworkFilterTest)
				{
					NetworkFilterTest filter = test as NetworkFilterTest;
					if (filter == null) return;
					if (filter.Info == ENetworkInfo.Rid &&
						String.Compare(e.Item.PropertyName.ToString(),"Name") == 0)
					{
						try 
						{
							System.Int32.Parse(e.NewText);
						}
						catch
						{
							e.Cancel = true;
							return;
						}
					}
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
		}
		/// <summary>
		/// Force ColorChanged at the next RefreshView even when the filter strings match. They are
		/// set by edits and cleared in RefreshView's finally.
		/// </summary>
		bool _filter_color_changed = false;
		bool _identification_color_changed = false;

		private void propertyGridView1_ValueChanged(object Sender, DalsaVio._Controls.PropertyListViewChangedEventArgs e)
		{
			try 
			{
				// Only a change to a property named "Color" sets the flag. Every change still
				// refreshes in the finally below, and that refresh raises the change events.
				if (e		== null	||
					e.Item	== null	||
					e.Item.PropertyName ==	null	||
					String.Compare(e.Item.PropertyName.ToString(),"Color") != 0)
				{
					;
				}
				else 
				{
					_filter_color_changed = true;	
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
			finally
			{
				RefreshView();
			}
		}

		private void treeView1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			try 
			{
				if (e.KeyCode == Keys.Delete)
				{
					RemoveSelectedItem();
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
		}

		private void treeView1_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			try 
			{
				if (e == null ||
					e.Item == null ||
					!(e.Item is TreeNode))
				{
					return;
				}
				TreeNode node = e.Item as TreeNode;
				if (node == null ||
					node.Tag == null ||
					!(node.Tag is LogFilter))
				{
					return;
				}
				// The node is passed as drag data, but the drop handlers read the dragged filter
				// from the tree's SelectedNode instead.
				this.DoDragDrop(node,DragDropEffects.All);
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
		}

		private void treeView1_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			try 
			{
				LogFilter draged = null;
				LogFilter dragon = null;

				// The effect starts as Move, or Move plus Copy with Ctrl held, and becomes None
				// over an invalid target.
				UpdateDragEffect(e);

				if (	!ValidateTarget(sender,e.X,e.Y,ref draged,ref dragon))
				{
					e.Effect = DragDropEffects.None;
				}

				// Scrolls the tree while dragging near its edges, using a parameter of 20.
				DalsaVio.VelraBex._Controls.QuickLaunchCommandPanel.DragScroll(treeView1,20);
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
		}

		private void treeView1_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			try 
			{
				LogFilter draged = null;
				LogFilter dragon = null;

				UpdateDragEffect(e);

				// draged and dragon are filled by ValidateTarget; dragon is the container that
				// will receive the item.
				if (	!ValidateTarget(sender,e.X,e.Y,ref draged,ref dragon))
				{
					return;
				}
				LogFilter parent = draged.Parent;
				// A dragged filter without a parent is ignored, for copies as well as moves.
				if (parent == null || parent.Items == null	||	parent.Items == null)	return;

				// The effect is exactly Move only without Ctrl. With Ctrl it is Move|Copy, which
				// takes the copy branch below.
				if (e.Effect == DragDropEffects.Move)
				{
					// Walking up from the target refuses a drop of a filter into itself or its own
					// subtree, which would detach the subtree from the tree. Example: dragging IF
					// A onto IF B inside A finds A in B's chain, so the drop is ignored.
					for (LogFilter item = dragon ; item != null ; item = item.Parent)
					{
						if (item == draged)	return;
					}
					parent.Items.Remove(draged);
					parent = dragon;
					// An IF dropped on a parent goes first, ahead of any color filter, the same
					// order AddItem uses. For a top-level filter dropped on _Root, removal and Add
					// move it to the end of _Filters.
					if ((dragon is LogFilterParent) && (draged is IFFilter)) // force filter color to be on top
					{
						dragon.Items.Insert(0, draged);
					}
					else
					{
						dragon.Items.Add(draged);
					}
					draged.Parent = dragon;
				}
				else
				{
					// The copy uses the dragged type's constructor that takes a source filter. The
					// original stays in place, and a null result adds nothing.
					LogFilter filter = Activator.CreateInstance(draged.GetType(), new Object[] {draged}) as LogFilter;
					if (filter != null)
					{
						if ((dragon is LogFilterParent) && (draged is IFFilter)) // force filter color to be on top
						{
							dragon.Items.Insert(0, filter);
						}
						else
						{
							dragon.Items.Add(filter);
						}
						filter.Parent = dragon;
					}
				}
				 // Both flags are set for every drop, so ColorChanged fires if the filter strings
				 // themselves did not change.
				 _filter_color_changed = true;
				 _identification_color_changed = true;
				RefreshView();
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
		}

		
		void UpdateDragEffect(System.Windows.Forms.DragEventArgs e)
		{
			try 
			{
				if (e == null) return;

				e.Effect = DragDropEffects.Move;
				// Control.ModifierKeys is a bit mask; comparing the masked value with Keys.Control
				// is true while Ctrl is down, even with other modifiers.
				if ( (((int)Control.ModifierKeys) & (int)Keys.Control) == (int)Keys.Control)
				e.Effect |= DragDropEffects.Copy;
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
		}
		/// <summary>
		/// Returns true and fills both refs when the selected filter may be dropped at screen point
		/// (x, y). A LogFilterParent always targets _Root, wherever the pointer is.
		/// </summary>
		bool ValidateTarget(object sender, int x, int y,ref LogFilter draged, ref LogFilter dragon)
		{
			try 
			{
				draged = GetDragedTarget(sender);
				if (draged == null) return false;
				if (draged is LogFilterParent)
				{
					dragon = _Root;
					return true;
				}
				TreeNode node = GetDragonNode(treeView1, x, y);
				if (node == null) return false;
				dragon = GetDragonTarget(node.Tag as LogFilter, draged);
				if (dragon == null) return false;
				return true;
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
			return false;
		}
		LogFilter GetDragedTarget(object sender)
		{
			try 
			{
				if (sender == null ||
					!(sender is TreeView))
				{
					return null;
				}
				TreeView treeview = sender as TreeView;
				if (treeview == null ||
					treeview.SelectedNode == null ||
					!(treeview.SelectedNode.Tag is LogFilter))
				{
					return null;
				}
				return treeview.SelectedNode.Tag as LogFilter;
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
			return null;
		}
		TreeNode GetDragonNode(TreeView treeview,int x,int y)
		{
			try 
			{
				// Drag event coordinates are in screen space, so they are converted before hit
				// testing.
				Point point = treeview.PointToClient(new Point(x,y));
				TreeNode node = treeview.GetNodeAt(point);

				if (node == null ||
					node.Tag == null ||
					!(node.Tag is LogFilter))
				{
					return null;
				}
				return node;
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
			return null;
		}
		/// <summary>
		/// Maps the filter under the pointer to the container that would receive draged, or returns
		/// null when the pairing is not allowed. Dropping on a sibling test resolves to that test's
		/// parent.
		/// </summary>
		LogFilter GetDragonTarget(LogFilter dragon, LogFilter draged)
		{
			try 
			{
				if (dragon	== null ||
					draged	== null)
				{
					return null;
				}
				if (draged is IFFilter)
				{
					if (dragon is IFFilter)			return dragon;
					if (dragon is FilterTest)		return dragon.Parent;
					// An IF may go onto a parent or color filter only if its first child is not
					// already an IF, the same single-IF rule as AddItem.
					if ((dragon is LogFilterParent ||
						dragon is LogFilterColor) &&
						dragon.Items != null &&
						(dragon.Items.Count <= 0 ||
						dragon.Items.Count > 0 &&
						!(dragon.Items[0] is IFFilter)))	return dragon;
				}
				else if (draged is FilterTest)
				{
					if (draged is IdentificationFilterTest)
					{
						// Identification tests go only into identification filters. Every other
						// test, device ID tests included, goes into an IF.
						if (dragon is IdentificationFilter)		return dragon;
						if (dragon is IdentificationFilterTest)	return dragon.Parent;
					}
					else
					{
						if (dragon is IFFilter)			return dragon;
						if (dragon is FilterTest)		return dragon.Parent;
					}
				}
				else if (draged is LogFilterColor)
				{
					// A color filter dropped anywhere inside a top-level parent lands in the
					// nearest LogFilterParent, starting with the node under the pointer itself.
					for (LogFilter item = dragon ; item != null ; item = item.Parent)
					{
						if (item is LogFilterParent) return item;
					}
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
		
			return null;
		}

		private void treeView1_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			try 
			{
				if (e == null ||
					e.Node == null ||
					!(e.Node.Tag is LogFilter))
				{
					return;
				}
				LogFilter item = e.Node.Tag as LogFilter;
				if (item == null) return;
				// Stored on the filter so RefreshView restores the expansion state after a
				// rebuild.
				item.Expanded = false;
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
		}

		private void treeView1_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			try 
			{
				if (e == null ||
					e.Node == null ||
					!(e.Node.Tag is LogFilter))
				{
					return;
				}
				LogFilter item = e.Node.Tag as LogFilter;
				if (item == null) return;
				item.Expanded = true;
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
		}

		private void menuItemIdentificationAdd_Click(object sender, EventArgs e)
		{
			try 
			{
				// The test type follows the selected root. Any other selection adds nothing, and
				// AddItem checks the pairing again.
				if (treeView1.SelectedNode == null) return;
				FilterTest filter = null;
				if (treeView1.SelectedNode.Tag	is IdentificationFilter)
				{
					filter = new IdentificationFilterTest();
				}
				else if (treeView1.SelectedNode.Tag	is	DeviceIDFilter)
				{
					filter = new DeviceIDFilterTest();
				}
				if (filter != null) AddItem(filter);
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
			}
		}

		/// <summary>
		/// Only ever sets Browsable to false, hiding rows that do not apply to the current Info,
		/// and never makes a row visible again.
		/// </summary>
		private void IsBrowsableattrib(object sender, BrowsableAttributeEventArgs e)
		{
			if (e == null) return;
			if (sender is SoftwareFilterTest)
			{
				SoftwareFilterTest filter = sender as SoftwareFilterTest;
				if (filter == null) return;
				switch (e.Name)
				{
					case	"AgentMode" :
						// For software tests, AgentMode shows only for LogMode and NameType only
						// for Type. Name is hidden for both of those.
						if (filter.Info != ESoftwareInfo.LogMode)
						{
							e.Browsable = false;
						}	
						break;
					case	"NameType" :
						if (filter.Info != ESoftwareInfo.Type)
						{
							e.Browsable = false;
						}	
						break;
					case	"Name" :
						if (filter.Info == ESoftwareInfo.Type ||
							filter.Info == ESoftwareInfo.LogMode)
						{
							e.Browsable = false;
						}	
						break;
				}
			}
			else if (sender is SystemFilterTest)
			{
				SystemFilterTest filter = sender as SystemFilterTest;
				if (filter == null) return;
				switch (e.Name)
				{
					// System, device and network tests share one rule: AgentMode shows only for
					// LogMode, and Name is hidden for LogMode.
					case	"AgentMode" :
						if (filter.Info != ESystemInfo.LogMode)
						{
							e.Browsable = false;
						}	
						break;
					case	"Name" :
						if (filter.Info == ESystemInfo.LogMode)
						{
							e.Browsable = false;
						}	
						break;
				}
			}
			else if (sender is DeviceFilterTest)
			{
				DeviceFilterTest filter = sender as DeviceFilterTest;
				if (filter == null) return;
				switch (e.Name)
				{
					case	"AgentMode" :
						if (filter.Info != EDeviceInfo.LogMode)
						{
							e.Browsable = false;
						}	
						break;
					case	"Name" :
						if (filter.Info == EDeviceInfo.LogMode)
						{
							e.Browsable = false;
						}	
						break;
				}
			}
			else if (sender is NetworkFilterTest)
			{
				NetworkFilterTest filter = sender as NetworkFilterTest;
				if (filter == null) return;
				switch (e.Name)
				{
					case	"AgentMode" :
						if (filter.Info != ENetworkInfo.LogMode)
						{
							e.Browsable = false;
						}	
						break;
					case	"Name" :
						if (filter.Info == ENetworkInfo.LogMode)
						{
							e.Browsable = false;
						}	
						break;
				}
			}
		}
			/// <summary>
			/// Shows a file dialog and then runs an XmlUtils load or save behind a wait dialog,
			/// parented to the given owner window.
			/// </summary>
			class IOXmlGenerableParameter
			{
				/// <summary>
				/// Wait dialog callback. The object argument is unused, and file name and target
				/// come from the fields, which SaveAs sets before showing the dialog.
				/// </summary>
				void doSaveAs(System.Windows.Forms.IWin32Window sender, object obj)
				{	
					try 
					{
						XmlUtils.SaveConfiguration(_Generable, _Filename);
					}
					catch (Exception exc)
					{
						Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
					}
				}
				void doOpenAs(System.Windows.Forms.IWin32Window sender, object obj)
				{
					try 
					{
						// Loads into the existing object that was passed as generable, not into a
						// new one.
						XmlUtils.LoadConfiguration(_Generable, _Filename);
					}
					catch (Exception exc)
					{
						Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
					}
				}
				/// <summary>
				/// Shared between the public methods and the callbacks, because the wait dialog is
				/// given null as the callback state.
				/// </summary>
				string					_Filename		= string.Empty;
				IWin32Window			_parent			= null;
				object			_Generable		= null;

				/// <summary>
				/// Private so an instance cannot be made without an owner window for the dialogs.
				/// </summary>
				private IOXmlGenerableParameter()
				{
				}

				public IOXmlGenerableParameter(IWin32Window owner)
				{
					_parent = owner;
				}
				public void SaveAs(string extention, object generable)
				{
					try 
					{
						using (System.Windows.Forms.SaveFileDialog save = new System.Windows.Forms.SaveFileDialog())
						{	
			
							// The localized filter text is a format string that receives the file
							// extension.
							save.Filter = String.Format(Localization.GetString("__all_files|(*.*)__"),extention);
			
							if (save.ShowDialog(_parent) != DialogResult.Cancel)
							{
								using (DalsaVio._Controls.WaitDialogV2<object> wd = new DalsaVio._Controls.WaitDialogV2<object>("....", new WaitDialogCallback<object>(doSaveAs), null,StaticImageList.eAnimations.THREECYCLE))
								{
									// The fields must be set before ShowWaitDialog, which invokes
									// doSaveAs.
									_Filename = save.FileName;
									_Generable = generable;
									wd.ShowWaitDialog(_parent);
								}
							}
						}
					}
					catch (Exception exc)
					{
						Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
					}
				}
				public void OpenAs(string extention, object generable)
				{
					try 
					{
						using (System.Windows.Forms.OpenFileDialog open = new System.Windows.Forms.OpenFileDialog())
						{	
							// Set options
							open.Multiselect = false;
							open.Filter = String.Format(Localization.GetString("__all_files|(*.*)__"),extention);
			
							// Open filedialog to load configuration
							if (open.ShowDialog(_parent) != DialogResult.Cancel)
							{
								// Same flow as SaveAs, with doOpenAs as the callback.
								using (DalsaVio._Controls.WaitDialogV2<object> wd = new DalsaVio._Controls.WaitDialogV2<object>("....", new WaitDialogCallback<object>(doOpenAs), null, StaticImageList.eAnimations.THREECYCLE))
								{
									_Filename = open.FileName;
									_Generable = generable;
									wd.ShowWaitDialog(_parent);
								}
							}
						}
					}
					catch (Exception exc)
					{
						Logger.Instance.ShowException(exc, Logger.eLogMode.MODAL);
					}
				}
			}
		private void menuItemIdentificationImport_Click(object sender, EventArgs e)
		{
			IOXmlGenerableParameter ioxgp = new IOXmlGenerableParameter(this);
			if (treeView1.SelectedNode == null) return;
			if (treeView1.SelectedNode.Tag	is IdentificationFilter)
			{
				// The extension and target collection follow the selected root: identification or
				// device IDs.
				ioxgp.OpenAs("sixml",_Identifications);
			}
			else if (treeView1.SelectedNode.Tag	is DeviceIDFilter)
			{
				ioxgp.OpenAs("smxml",_DeviceIDs);
			}
			// Redraws the tree and runs the change detection after a load, even when the dialog
			// was canceled.
			RefreshView();
		}

		private void menuItemIdentificationExport_Click(object sender, EventArgs e)
		{
			// Saving only reads the collection, so no refresh follows.
			IOXmlGenerableParameter ioxgp = new IOXmlGenerableParameter(this);
			if (treeView1.SelectedNode == null) return;
			if (treeView1.SelectedNode.Tag	is IdentificationFilter)
			{
				ioxgp.SaveAs("sixml",_Identifications);
			}
			else if (treeView1.SelectedNode.Tag	is DeviceIDFilter)
			{
				ioxgp.SaveAs("smxml",_DeviceIDs);
			}
		}
	}
}
