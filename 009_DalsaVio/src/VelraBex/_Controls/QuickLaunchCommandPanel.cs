/*
 * Shows one tree row for each permitted plugin that is not itself a Control, and swaps the parent
 * container's content to a plugin's main panel when its row is selected. Build clears the tree and
 * feeds each plugin through the instance AddShortCut. That method checks the description and then
 * calls the static AddShortCut, which copies the plugin's bitmap into the tree's image list and
 * adds a node tagged with the plugin. Selection arrives through BeforeSelect into
 * RefreshSelection, which uses _LastSelectedNode to skip a node it has already applied. Losing
 * focus clears that field. The static mouse helpers take any TreeView, and most methods log their
 * own exceptions to the console instead of rethrowing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DalsaVio._Types;
using DalsaVio.VelraBex._Types;
using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Controls
{
    /// <summary>
    /// Summary description for QuickLaunchCommandPanel.
    /// </summary>
    public class QuickLaunchCommandPanel : VelraBexPanel
    {
        private System.Windows.Forms.ImageList imageListQuickLaunch;
        private System.Windows.Forms.TreeView treeViewQuickLaunch;
        private StaticImageList staticImageList1;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Holds the node whose plugin was last pushed into the parent container. RefreshSelection
        /// returns early while the incoming node equals it, and LostFocus resets it to null.
        /// </summary>
        private TreeNode _LastSelectedNode = null;

        /// <summary>
        /// Counts only top-level nodes, at ItemHeight plus one pixel each. With the designer's
        /// ItemHeight of 16, three shortcuts give 3 * 17 = 51. An empty tree yields -1 rather than
        /// 0.
        /// </summary>
        public int ShortCutHeight
        {
            get
            {
                if (treeViewQuickLaunch.Nodes.Count > 0)
                {
                    return treeViewQuickLaunch.Nodes.Count * (treeViewQuickLaunch.ItemHeight + 1);
                }
                else
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// Clears the selection and then all nodes. It adds a shortcut only for a plugin that is
        /// not a Control and that PluginLoader.TypePermitted accepts for the given permissions and
        /// debug flag.
        /// </summary>
        public void Build(IPluginCollection plugins, PermissionCollection permissions,bool debug)
        {
            try
            {
                this.treeViewQuickLaunch.BeginUpdate();

                this.treeViewQuickLaunch.SelectedNode = null;
                this.treeViewQuickLaunch.Nodes.Clear();

                foreach (IPlugin plugin in plugins)
                {
                    if ( (plugin is System.Windows.Forms.Control) == false )
                    {
                        if ( PluginLoader.TypePermitted(plugin,permissions,debug) )
                        {
                            AddShortCut(plugin);
                        }
                    }
                }

                this.treeViewQuickLaunch.EndUpdate();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Console);
            }
        }


        /// <summary>
        /// Rejects a null plugin or a null or empty description. It then passes the plugin itself
        /// as the node tag, and RefreshSelection later reads that tag back.
        /// </summary>
        public void AddShortCut(IPlugin plugin)
        {
            try
            {
                if (plugin == null)
                {
                    return;
                }
                if (plugin.Description == null)
                {
                    return;
                }
                if (plugin.Description.Length == 0)
                {
                    return;
                }

                AddShortCut(this.treeViewQuickLaunch, plugin.Description, plugin.ImageIndex, plugin);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Console);
            }
        }




        /// <summary>
        /// Copies the bitmap at imageindex in Drawing._Images into the tree's own image list. The
        /// new node gets the index of that last-added image for both its normal and selected state,
        /// so its index does not equal imageindex. For example, with four images already in the
        /// list, the node uses index 4 whatever imageindex was.
        /// </summary>
        public static void AddShortCut(TreeView tree, string description, int imageindex, object tag)
        {
            try
            {
                if (tree == null)
                {
                    return;
                }
                if (description == null)
                {
                    return;
                }
                // An empty description returns early here only when the tree has an image list.
                if (description.Length <= 0 && tree.ImageList != null)
                {
                    return;
                }

                BitmapEx bitmapex = Drawing._Images[imageindex];
                if (bitmapex == null)
                {
                    return;
                }
                if (bitmapex.Bitmap == null)
                {
                    return;
                }
                tree.ImageList.Images.Add(bitmapex.Bitmap);

                TreeNode NewNode = new TreeNodeEx(description, tree.ImageList.Images.Count - 1, tree.ImageList.Images.Count - 1);
                NewNode.Tag = tag;
                if (tree.Nodes == null)
                {
                    return;
                }
                tree.Nodes.Add(NewNode);
                tree.Invalidate();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Console);
            }

        }

        public void SelectShortCut(int index)
        {
            try
            {
                SelectShortCut(this.treeViewQuickLaunch, index);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Console);
            }
        }

        /// <summary>
        /// Bounds are checked against top-level nodes only, so an index outside 0..Count-1 does
        /// nothing.
        /// </summary>
        public static void SelectShortCut(TreeView tree, int index)
        {
            try
            {
                if (tree == null)
                {
                    return;
                }
                if (tree.Nodes == null)
                {
                    return;
                }
                if (index < 0)
                {
                    return;
                }
                if (index >= tree.Nodes.Count)
                {
                    return;
                }
                if (tree.Nodes.Count <= 0)
                {
                    return;
                }

                // Clearing first makes the selection-change events run even when the target node
                // is already selected. RefreshSelection still skips that node while it matches
                // _LastSelectedNode.
                tree.SelectedNode = null;
                tree.SelectedNode = tree.Nodes[index];
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Console);
            }
        }

        /// <summary>
        /// Sends WM_VSCROLL and WM_HSCROLL straight to the tree's handle, scrolling one line per
        /// call toward an edge the cursor is near. The vertical and horizontal tests are
        /// independent, so near a corner both run.
        /// </summary>
        public static void DragScroll(TreeView tree, int region)
        {
            try
            {
                if (tree == null)
                {
                    return;
                }
                Point mouse = tree.PointToClient(Control.MousePosition);
                // mouse is in tree client coordinates. For example, with a height of 200 and
                // region 10, any Y above 190 scrolls down one line.
                if (mouse.Y > tree.Height - region)
                    Win32.SendMessage(tree.Handle, Win32.WM_VSCROLL, Win32.SB_LINEDOWN, 0);
                else if (mouse.Y < tree.Top + region)
                    Win32.SendMessage(tree.Handle, Win32.WM_VSCROLL, Win32.SB_LINEUP, 0);

                if (mouse.X > tree.Width - region)
                    Win32.SendMessage(tree.Handle, Win32.WM_HSCROLL, Win32.SB_LINEDOWN, 0);
                else if (mouse.X < tree.Left + region)
                    Win32.SendMessage(tree.Handle, Win32.WM_HSCROLL, Win32.SB_LINEUP, 0);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Console);
            }
        }





        /// <summary>
        /// Pushes the tagged plugin into the parent container: its main panel becomes the control,
        /// and its description and image index become the label and icon. _LastSelectedNode is
        /// recorded before the tag type is checked, so a node with a non-plugin tag also becomes
        /// the last node.
        /// </summary>
        private void RefreshSelection(TreeNode node) 
        {
            try
            {
                if (node == null)
                {
                    return;
                }
                if (node.Tag == null)
                {
                    return;
                }
                if (node.Equals(_LastSelectedNode) == true)
                {
                    return;
                }
                _LastSelectedNode = node;

                if (node.Tag is IPlugin)
                {
                    // CHANGE PARTS
                    IPlugin plugin = node.Tag as IPlugin;
                    if (plugin != null)
                    {
                        this._ParentContainer.Control = plugin.MainPanel;
                        this._ParentContainer.Label = plugin.Description;
                        this._ParentContainer.ImageIndex = plugin.ImageIndex;                    
                    }
                }
            }
            catch(Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Console);
            }
        }

        /// <summary>
        /// Runs before the tree commits the change and never cancels it, so the container has
        /// already switched panels by the time the selection lands.
        /// </summary>
        private void treeViewQuickLaunch_BeforeSelect(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            try
            {
                if (e != null)
                {
                    RefreshSelection(e.Node);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Console);
            }
        }

        /// <summary>
        /// Hit-tests position against the node's bounds, with all four edges inclusive. When the
        /// node has an image index of 0 or more, the left edge is widened by 20 pixels so the icon
        /// area counts too. For example, bounds X 40..120 and Y 16..32 with an image accept X from
        /// 20 to 120. A null node or an exception gives false.
        /// </summary>
        public static bool NodeContains(TreeNode node, Point position)
        {
            try
            {
                if (node == null)
                {
                    return false;
                }

                int C_MENU_BUTTON_OFFSET = 0;
                if (node.ImageIndex >= 0)
                {
                    C_MENU_BUTTON_OFFSET = 20;
                }

                if (position.X >= (int)(node.Bounds.X - C_MENU_BUTTON_OFFSET))
                {
                    if (position.X <= node.Bounds.Right)
                    {
                        if (position.Y >= node.Bounds.Y)
                        {
                            if (position.Y <= node.Bounds.Bottom)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Console);
            }
            return false;
    }

        /// <summary>
        /// Takes the current cursor position, converted to tree coordinates, rather than
        /// e.Location.
        /// </summary>
        public static void TreeViewMouseDown(TreeView tree, MouseEventArgs e, ContextMenu menu)
        {
            try
            {
                if (tree == null)
                {
                    return;
                }
                if (e == null)
                {
                    return;
                }

                Point position = tree.PointToClient(Control.MousePosition);

                // Runs before the button-specific selection, so the reselect step sees the
                // selection as it was before this press.
                _TreeViewMouseDown(tree, position);
                if (e.Button == MouseButtons.Left)
                {
                    MouseDownLeft(tree, position);
                }
                else if (e.Button == MouseButtons.Right)
                {
                    MouseDownRight(tree, position, menu);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Console);
            }
        }

        /// <summary>
        /// Updates the plugins visibility, HACK for nested window on mouse down
        /// </summary>
        public static void _TreeViewMouseDown(TreeView tree,Point position)
        {
            try
            {
                if (tree == null)
                {
                    return;
                }

                // Goes on only when the press is on the selected node or on empty space. A press
                // on any other node returns here and leaves selection to MouseDownLeft.
                TreeNode node = tree.GetNodeAt(position);
                if (node != null)
                {
                    if (node.Equals(tree.SelectedNode) == false)
                    {
                        return;
                    }
                }

                if (tree.SelectedNode != null)
                {
                    if (tree.Nodes.Count <= 0)
                    {
                        return;
                    }

                    // HACK TO LAUNCH PLUGIN , reinit window selection if needed
                    if (node != null)
                    {
                        if (node.Tag != null)
                        {
                            if (node.Tag is IPlugin)
                            {
                                IPlugin plugin = node.Tag as IPlugin;
                                if (plugin != null)
                                {
                                    // Toggling Visible off and back on makes the plugin reapply
                                    // its visibility even though the final value is unchanged.
                                    plugin.Visible = false;
                                    plugin.Visible = true;
                                }
                            }
                        }
                    }


                    // Reassigning the selected node through null makes BeforeSelect fire again.
                    // Because RefreshSelection skips the node held in _LastSelectedNode, the panel
                    // is reapplied only once that field has been cleared, for example by
                    // LostFocus.
                    TreeNode tmp = tree.SelectedNode;
                    tree.SelectedNode = null;
                    tree.SelectedNode = tmp;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Console);
            }
        }


        /// <summary>
        /// Selects the node under the cursor, or clears the selection when the press is on empty
        /// space. It installs that node's context menu only for a TreeNodeEx; otherwise the tree
        /// keeps the menu it last had.
        /// </summary>
        private static void MouseDownRight(TreeView tree, Point position, ContextMenu menu)
        {
            try
            {
                if (tree == null)
                {
                    return;
                }

                TreeNode SelectedNode = tree.GetNodeAt(position);

                tree.SelectedNode = SelectedNode;


                TreeNodeEx treeNodeEx = SelectedNode as TreeNodeEx;
                if (treeNodeEx == null)
                {
                    return;
                }
                tree.ContextMenu = treeNodeEx.ContextMenu;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Console);
            }
        }

        /// <summary>
        /// Unlike the right-button path, a press on empty space leaves the current selection
        /// untouched.
        /// </summary>
        private static void MouseDownLeft(TreeView tree,Point position)
        {
            try
            {
                if (tree == null)
                {
                    return;
                }
                TreeNode node = tree.GetNodeAt(position);
                if (node == null)
                {
                    return;
                }
                else
                {
                    tree.SelectedNode = node;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Console);
            }
        }

        private void treeViewQuickLaunch_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                TreeViewMouseDown(this.treeViewQuickLaunch, e, null);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Console);
            }
        }

        public QuickLaunchCommandPanel()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();


            // Set after InitializeComponent, which assigns a fixed Description that would
            // otherwise replace this localized one.
            this.Description = Messages.GetString("__g_quicklaunchcommandpanel__");

			treeViewQuickLaunch.LostFocus += new EventHandler(treeViewQuickLaunch_LostFocus);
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




        #region Component Designer generated code

        /// <summary>
        /// The tree's image list starts empty, and the static AddShortCut appends one image for
        /// each node it adds.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.treeViewQuickLaunch = new System.Windows.Forms.TreeView();
            this.imageListQuickLaunch = new System.Windows.Forms.ImageList(this.components);
            this.staticImageList1 = new DalsaVio._Controls.StaticImageList();
            this.SuspendLayout();
            // 
            // treeViewQuickLaunch
            // 
            this.treeViewQuickLaunch.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeViewQuickLaunch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewQuickLaunch.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.75F);
            this.treeViewQuickLaunch.FullRowSelect = true;
            this.treeViewQuickLaunch.HideSelection = false;
            this.treeViewQuickLaunch.HotTracking = true;
            this.treeViewQuickLaunch.ImageList = this.imageListQuickLaunch;
            this.treeViewQuickLaunch.Indent = 19;
            this.treeViewQuickLaunch.ItemHeight = 16;
            this.treeViewQuickLaunch.Location = new System.Drawing.Point(0, 0);
            this.treeViewQuickLaunch.Name = "treeViewQuickLaunch";
            this.treeViewQuickLaunch.ShowLines = false;
            this.treeViewQuickLaunch.Size = new System.Drawing.Size(150, 150);
            this.treeViewQuickLaunch.TabIndex = 0;
            this.treeViewQuickLaunch.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeViewQuickLaunch_MouseDown);
            this.treeViewQuickLaunch.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewQuickLaunch_BeforeSelect);
            // 
            // imageListQuickLaunch
            // 
            this.imageListQuickLaunch.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListQuickLaunch.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListQuickLaunch.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // staticImageList1
            // 
            this.staticImageList1.ImageIndex = -1;
            this.staticImageList1.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // QuickLaunchCommandPanel
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.treeViewQuickLaunch);
            this.Description = "Management";
            this.ImageIndex = 134;
            this.Name = "QuickLaunchCommandPanel";
            this.ResumeLayout(false);

        }
        #endregion

		//HACK, DONT KNOW WHY NODE SELECTED ARE NOT UNSELECTED
		private void treeViewQuickLaunch_LostFocus(object sender, EventArgs e)
		{
			try
			{
				// Forgetting the last node means the next selection of the same row repopulates
				// the parent container.
				_LastSelectedNode = null;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Console);
			}
		}
    }
}
