/*
 * Extends a themed tree view with drag-and-drop that shows on-screen feedback, plus helpers for
 * paths of node names and for replacing the text shown when a label edit starts. A left-button
 * drag on the selected node starts in OnItemDrag, which captures a faded image of the node and
 * calls DoDragDrop. While the drag lasts, OnDragOver chooses a drop mode, asks CanDragDrop (and
 * the DragDropCan handler) whether it is allowed, and draws a line, a highlight or the moving
 * image straight onto the control. OnDragDrop then repeats the same checks and calls DoMoveOrCopy,
 * which raises DragDropMove and, unless the handler cancels it, changes the nodes itself.
 * CleanDragAndDrop erases the feedback through the rectangles and target node that the drawing
 * steps stored.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using DalsaVio._Types;
using System.Runtime.InteropServices;
using System.Linq;

namespace DalsaVio._Controls
{
    public class TreeViewEx : ThemedTreeView
    {
        [DllImport("USER32", CharSet = CharSet.Auto, SetLastError = true)]
        static extern IntPtr SendMessage(IntPtr hWnd, Int32 msg, IntPtr wParam, IntPtr lParam);

        [DllImport("USER32", CharSet = CharSet.Auto, SetLastError = true)]
        static extern IntPtr SendMessage(IntPtr hWnd, Int32 msg, IntPtr wParam, string lParam);

        public event DDMove DragDropMove;
        public event DragDropEventHandler DragDropCan;

        public event DragDropEventHandler DragAllow;

        /// <summary>
        /// Node currently painted with NodeBackColor/NodeForeColor as the drop target;
        /// CleanDragAndDrop resets it.
        /// </summary>
        private TreeNode _targetNodeSelected;
        /// <summary>
        /// Client area covered by the last insertion line; it is kept so that area can be
        /// invalidated later, because the line is not part of normal painting.
        /// </summary>
        private Rectangle _rLineDrawn;
        /// <summary>
        /// Faded copy of the dragged node as seen on screen, drawn under the cursor; it exists only
        /// for the length of a drag.
        /// </summary>
        private Image _imageSelectedNode;
        /// <summary>
        /// Offset of the cursor inside the dragged node when the drag began, so the image keeps the
        /// same grip point as it follows the cursor.
        /// </summary>
        private Point _pSelectedNode;
        /// <summary>
        /// Location of the selected node when the feedback was last drawn; comparing it with the
        /// current location gives how far the tree has scrolled since then.
        /// </summary>
        private Point _selectedNodePointSave;
        /// <summary>
        /// Client area covered by the last drawn drag image.
        /// </summary>
        private Rectangle _rSelectedImage;

        #region colors
        /// <summary>
        /// Back color given to the node under the cursor when dropping into it is allowed.
        /// </summary>
        private Color _nodeBackColor = DalsaVio._Controls.Drawing.Colors.ListView_SelectionBack;
        /// <summary>
        /// Hidden from designer serialization, so the value is set in code and not written to the
        /// form's designer file.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Category("_DalsaVio")]
        public Color NodeBackColor
        {
            get { return _nodeBackColor; }
            set
            {
                _nodeBackColor = value;
            }
        }
        private Color _nodeForeColor = DalsaVio._Controls.Drawing.Colors.Window;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Category("_DalsaVio")]
        public Color NodeForeColor
        {
            get { return _nodeForeColor; }
            set
            {
                _nodeForeColor = value;
            }
        }
        #endregion

        /// <summary>
        /// Last DragDropCan answer, reused while source, target and effect stay the same so the
        /// handler is not called on every mouse move; cleared when each drag starts.
        /// </summary>
        private DragDropEventArgs cacheCanDrop;
        /// <summary>
        /// Time of the last DragOver; used to limit how often the drag image is redrawn.
        /// </summary>
        private DateTime lastDragOverTime;

        /// <summary>
        /// Copies the screen pixels of the node's area and redraws them into _imageSelectedNode
        /// with their alpha multiplied by 0.7, so the drag image is 70% opaque.
        /// </summary>
        private void CreateImageSelected(Point psrc, Size s)
        {
            using (Image screenshot = new Bitmap(s.Width, s.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (Graphics g1 = Graphics.FromImage(screenshot))
                {
                    g1.CopyFromScreen(psrc,
                                        Point.Empty,
                                        s);
                }

                _imageSelectedNode = new Bitmap(s.Width, s.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                using (Graphics g1 = Graphics.FromImage(_imageSelectedNode))
                {
                    // Identity color matrix apart from the fourth row, which scales alpha by 0.7.
                    float[][] matrixItems = { 
                        new float[] {1, 0, 0, 0, 0},
                        new float[] {0, 1, 0, 0, 0},
                        new float[] {0, 0, 1, 0, 0},
                        new float[] {0, 0, 0, 0.7F, 0},
                        new float[] {0, 0, 0, 0, 1}};

                    System.Drawing.Imaging.ColorMatrix colorMatrix = new System.Drawing.Imaging.ColorMatrix(matrixItems);

                    using (System.Drawing.Imaging.ImageAttributes imageAttributes = new System.Drawing.Imaging.ImageAttributes())
                    {
                        imageAttributes.SetColorMatrix(
                           colorMatrix,
                           System.Drawing.Imaging.ColorMatrixFlag.Default,
                           System.Drawing.Imaging.ColorAdjustType.Bitmap);

                        Rectangle r = new Rectangle(0, 0, _imageSelectedNode.Width, _imageSelectedNode.Height);
                        Point[] destPara = { new Point(0, 0), new Point(screenshot.Width, 0), new Point(0, screenshot.Height) };

                        g1.DrawImage(screenshot, destPara, r, GraphicsUnit.Pixel, imageAttributes);
                    }
                }
            }
        }

        public void DrawLine(int x1, int x2, int y)
        {
            _rLineDrawn = new Rectangle(x1, y - 1, x2 - x1, 3);
            using (Graphics g = this.CreateGraphics())
            {
                using (Pen pen = new Pen(DalsaVio._Controls.Drawing.Colors.ControlText, 2))
                {
                    g.DrawLine(pen, x1, y, x2, y);
                }
            }
        }

        private void TargetNodeSelect(TreeNode node)
        {
            node.BackColor = _nodeBackColor;
            node.ForeColor = _nodeForeColor;
            _targetNodeSelected = node;
        }

        private void CleanDragAndDrop()
        {
            CleanDragAndDrop(true, true);
        }
        /// <summary>
        /// Erases drag feedback selectively: ChangeTargetSelected clears the highlighted target,
        /// ChangeSelectedImage erases the drag image, and the insertion line is always erased.
        /// Stored rectangles are first moved by the selected node's change in position since they
        /// were drawn, so a scroll during the drag still invalidates the right pixels. Update then
        /// repaints at once, before new feedback is drawn on top.
        /// </summary>
        private void CleanDragAndDrop(Boolean ChangeTargetSelected, Boolean ChangeSelectedImage)
        {
            Boolean needUpdate = false;

            if (ChangeTargetSelected && _targetNodeSelected != null)
            {
                // Restores the standard colors, not the ones the node had before it was
                // highlighted.
                _targetNodeSelected.BackColor = Color.Empty;
                _targetNodeSelected.ForeColor = DalsaVio._Controls.Drawing.Colors.ControlText;
                _targetNodeSelected = null;
            }

            if (!_rLineDrawn.IsEmpty)
            {
                needUpdate = true;
                // Example: line stored at Y=40 while the selected node was at Y=20; the tree then
                // scrolls so the node is at Y=0, and the line is invalidated at Y=20.
                _rLineDrawn.X += this.SelectedNode.Bounds.X - _selectedNodePointSave.X;
                _rLineDrawn.Y += this.SelectedNode.Bounds.Y - _selectedNodePointSave.Y;
                Invalidate(_rLineDrawn);
                _rLineDrawn = Rectangle.Empty;
            }
            if (!_rSelectedImage.IsEmpty & ChangeSelectedImage)
            {
                needUpdate = true;
                _rSelectedImage.X += this.SelectedNode.Bounds.X - _selectedNodePointSave.X;
                _rSelectedImage.Y += this.SelectedNode.Bounds.Y - _selectedNodePointSave.Y;
                Invalidate(_rSelectedImage);
                _rSelectedImage = Rectangle.Empty;
            }

            if (needUpdate)
            {
                Update();
            }
        }

        #region Traversal 
        /// <summary>
        /// Yields every node in the tree lazily, in pre-order: each root node is followed by all of
        /// its descendants before the next root node.
        /// </summary>
        public IEnumerable<TreeNode> DepthFirstTraversal()
        {
            if (this.Nodes == null) yield break;

            // Visit nodes of the root.
            foreach (var node in this.Nodes.Cast<TreeNode>())
                foreach (var visited in DepthFirstTraversal(node))
                    yield return visited;
        }

        // Depth-first tree traversal in pre-order.
        static IEnumerable<TreeNode> DepthFirstTraversal(TreeNode root)
        {
            // Visit the node.
            yield return root;

            // Visit nodes of all subtrees recursively.
            foreach (var node in root.Nodes.Cast<TreeNode>())
                foreach (var visited in DepthFirstTraversal(node))
                    yield return visited;
        }
        #endregion

        /// <summary>
        /// Builds the selected node's path as a list of node Names from the root down; empty when
        /// nothing is selected.
        /// </summary>
        public List<string> GetSelectedNodeFullPath()
        {
            return this.GetNodeFullPath(this.SelectedNode);
        }
        public List<string> GetNodeFullPath(TreeNode node)
        {
            List<string> path = new List<string>();
            this.GetNodeFullPath(node, path);
            return path;
        }
        /// <summary>
        /// Recurses to the parent before adding the node, so names come out root first; Root &gt; A
        /// &gt; B gives ["Root", "A", "B"].
        /// </summary>
        private void GetNodeFullPath(TreeNode node, List<string> path)
        {
            if (node == null)
            {
                return;
            }
            GetNodeFullPath(node.Parent, path);
            path.Add(node.Name);
        }
        /// <summary>
        /// Walks the path by node Name and returns the deepest node that matches. With duplicate
        /// names among siblings, the first one wins.
        /// </summary>
        public TreeNode GetNodeFromFullPath(List<string> path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            return this.GetNodeFromFullPath(null, this.Nodes.Cast<TreeNode>(), path, 0);
        }
        /// <summary>
        /// Matching stops at the first name that is not found and the last matched node is
        /// returned, so ["Root", "X"] gives Root when Root has no child X. The result is null when
        /// the first name matches no root node or when the path is empty.
        /// </summary>
        private TreeNode GetNodeFromFullPath(TreeNode parentNode, IEnumerable<TreeNode> candidateNodes, List<string> path, int pathCurrentIndex)
        {
            if (pathCurrentIndex >= path.Count)
            {
                return parentNode;
            }

            var foundnode = candidateNodes.FirstOrDefault(n => n.Name == path[pathCurrentIndex]);

            if (foundnode != null)
            {
                return GetNodeFromFullPath(foundnode, foundnode.Nodes.Cast<TreeNode>(), path, pathCurrentIndex + 1);
            }

            return parentNode;
        }
        /// <summary>
        /// Leaves the current selection as it is when no node matches the path.
        /// </summary>
        public void SelectNodeFromFullPath(List<string> path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            var selectedNode = this.GetNodeFromFullPath(path);
            if (selectedNode != null)
            {
                this.SelectedNode = selectedNode;
            }
        }
        /// <summary>
        /// Unlike the overload above, selects defaultNode when nothing matches; if defaultNode is
        /// null, this clears the selection.
        /// </summary>
        public void SelectNodeFromFullPath(List<string> path, TreeNode defaultNode)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            var selectedNode = this.GetNodeFromFullPath(path);
            this.SelectedNode = selectedNode != null ? selectedNode : defaultNode;
        }

        #region Override Event
        /// <summary>
        /// Messages with id 0x14 have their id set to zero before the base window procedure sees
        /// them, so that message is never handled under its own id.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (0x14 == m.Msg)
            {
                m.Msg = 0x0000;
            }
            base.WndProc(ref m);
        }

        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);

            CleanDragAndDrop(); //We should have already cleaned up, but just to be sure
        }

        private const int TVM_GETEDITCONTROL = 0x111F;
        private const int WM_SETTEXT = 0x000C;
        [Category("Behavior")]
        public event EventHandler<NodeGetEditLabelEventArgs> NodeGetEditLabel;
        /// <summary>
        /// When true, OnBeforeLabelEdit asks NodeGetEditLabel what text to put in the edit box.
        /// </summary>
        public bool CustomNodeEditLabelEnabled { get; set; }
        protected virtual void OnNodeGetEditLabel(NodeGetEditLabelEventArgs e)
        {
            if (NodeGetEditLabel != null)
                NodeGetEditLabel(this, e);
        }
        /// <summary>
        /// Carries the node being edited and the text for its edit box; handlers replace Label. The
        /// protected constructor and setter allow derived argument types.
        /// </summary>
        public class NodeGetEditLabelEventArgs : EventArgs
        {
            public NodeGetEditLabelEventArgs(TreeNode node, string label)
                : this()
            {
                Node = node;
                Label = label;
            }
            protected NodeGetEditLabelEventArgs() { }
            public TreeNode Node { get; protected set; }
            public string Label { get; set; }
        }
        /// <summary>
        /// Runs after the base class has raised BeforeLabelEdit, so a cancelled edit is skipped.
        /// The edit control's handle comes from TVM_GETEDITCONTROL, and WM_SETTEXT puts the
        /// handler's Label into it. Only the edit box text changes here; the node text itself is
        /// not set.
        /// </summary>
        protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
        {
            base.OnBeforeLabelEdit(e);
            if (!e.CancelEdit && CustomNodeEditLabelEnabled)
            {
                var textBoxHandle = SendMessage(Handle, TVM_GETEDITCONTROL, IntPtr.Zero, IntPtr.Zero); // A handle to the edit control used to edit node text
                if (textBoxHandle != IntPtr.Zero)
                {
                    var args = new NodeGetEditLabelEventArgs(e.Node, e.Node.Text);
                    OnNodeGetEditLabel(args);
                    SendMessage(textBoxHandle, WM_SETTEXT, IntPtr.Zero, args.Label); // Change node text
                }
            }
        }

        /// <summary>
        /// Captures the node's image and the cursor's offset in it before DoDragDrop, which returns
        /// only when the drag ends. The feedback is then erased and the image disposed, so
        /// _imageSelectedNode is null outside a drag.
        /// </summary>
        protected void TreeviewDoDragDrop(ItemDragEventArgs e, TreeNode node, DragDropEffects Effects)
        {
            Point p = this.PointToScreen(node.Bounds.Location);

            CreateImageSelected(p, node.Bounds.Size);

            _pSelectedNode.X = Cursor.Position.X - p.X;
            _pSelectedNode.Y = Cursor.Position.Y - p.Y;

            // Cleared so a CanDragDrop answer from the previous drag is never reused.
            cacheCanDrop = null;

            DoDragDrop(node, Effects);

            CleanDragAndDrop();

            _imageSelectedNode.Dispose();
            _imageSelectedNode = null;
        }

        /// <summary>
        /// A drag starts only for the node that is already selected and only with the left button.
        /// A DragAllow handler can veto it by setting Result to false; without a handler the drag
        /// always proceeds.
        /// </summary>
        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);
            //dragdrop is used only with the left mouse button

            TreeNode node = e.Item as TreeNode;

            if (node != null && this.SelectedNode == node && e.Button == MouseButtons.Left)
            {
                DragDropEffects Effects = DragDropEffects.All;

                if (this.DragAllow != null)
                {
                    DragDropEventArgs args = new DragDropEventArgs(node, null, Effects);
                    this.DragAllow(this, args);
                    if (args.Result == true)
                    {
                        TreeviewDoDragDrop(e, node, Effects);
                    }
                }
                else
                {
                    TreeviewDoDragDrop(e, node, Effects);
                }
            }
        }

        /// <summary>
        /// Called repeatedly while dragging. A Ctrl key held down gives Copy, otherwise Move. The 5
        /// pixels at the top or bottom of the target node mean inserting it as a sibling before or
        /// after that node, so those zones check the target's parent; anywhere else means dropping
        /// into the node. Example: node bounds 100..118 and cursor Y 102 gives TopLine. If the
        /// chosen check fails, the effect falls back to None.
        /// </summary>
        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);

            //CTRL-Drag&Drop

            DropFeedbackType dropFeedback = DropFeedbackType.None;

            e.Effect = DragDropEffects.None;

            Point location = this.PointToClient(new Point(e.X, e.Y));
            TreeNode nodeTarget = this.GetNodeAt(location);
            string[] formats = e.Data.GetFormats();
            // The dragged node is read from the data object's second format; data with one format
            // gives no source node, so every check then fails.
            TreeNode nodeSource = formats.Length > 1 ? e.Data.GetData(formats[1]) as TreeNode : null;

            // When DragOver on a node
            if (nodeTarget != null)
            {
                // Check if CTRL is pressed 
                if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else
                {
                    e.Effect = DragDropEffects.Move;
                }

                // Check if we're near edges of the node
                if (location.Y < (nodeTarget.Bounds.Top + 5) && CanDragDrop(nodeSource, nodeTarget.Parent, e.Effect))
                {
                    dropFeedback = DropFeedbackType.TopLine;
                }
                else if (location.Y > (nodeTarget.Bounds.Bottom - 5) && CanDragDrop(nodeSource, nodeTarget.Parent, e.Effect))
                {
                    dropFeedback = DropFeedbackType.BottomLine;
                }
                else if (CanDragDrop(nodeSource, nodeTarget, e.Effect))
                {
                    dropFeedback = DropFeedbackType.Background;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }

            // Top-left corner for the drag image: the cursor position minus the grip offset.
            Point position = new Point(location.X - _pSelectedNode.X, location.Y - _pSelectedNode.Y);

            Rectangle r = _imageSelectedNode != null ? new Rectangle(position, _imageSelectedNode.Size) : Rectangle.Empty;
            // The image is redrawn when at least 15 ms have passed and its rectangle has moved, or
            // whenever a line or highlight is shown, because CleanDragAndDrop may just have erased
            // it.
            Boolean updateRSI = ((DateTime.UtcNow - lastDragOverTime) > TimeSpan.FromMilliseconds(15) && r != _rSelectedImage) ||
                                (dropFeedback != DropFeedbackType.None);

            // The highlight is kept only when the same node is still the background target, which
            // avoids flicker on small mouse moves.
            CleanDragAndDrop(dropFeedback != DropFeedbackType.Background || _targetNodeSelected != nodeTarget, updateRSI);

            using (Graphics g = this.CreateGraphics())
            {
                switch (dropFeedback)
                {
                    case DropFeedbackType.TopLine:
                        {
                            DrawLine(nodeTarget.Bounds.Left, nodeTarget.Bounds.Right, nodeTarget.Bounds.Top);
                            break;
                        }
                    case DropFeedbackType.BottomLine:
                        {
                            DrawLine(nodeTarget.Bounds.Left, nodeTarget.Bounds.Right, nodeTarget.Bounds.Bottom);
                            break;
                        }
                    case DropFeedbackType.Background:
                        {
                            TargetNodeSelect(nodeTarget);
                            break;
                        }
                }
                if (updateRSI && _imageSelectedNode != null)
                {
                    // Records the selected node's position for later scroll correction in
                    // CleanDragAndDrop.
                    _selectedNodePointSave = SelectedNode.Bounds.Location;
                    g.DrawImage(_imageSelectedNode, position.X, position.Y);
                    _rSelectedImage = r;
                }

            }

            lastDragOverTime = DateTime.UtcNow;
        }

        /// <summary>
        /// Rejects drops with no source or target, a root-level source, or a target equal to the
        /// source. A Move into the source's own subtree is refused by walking up from the target.
        /// Because root nodes have no parent, the top and bottom zones of root-level nodes always
        /// fail here. The DragDropCan handler is asked only when these checks pass, and its answer
        /// is cached.
        /// </summary>
        private bool CanDragDrop(TreeNode nodeSource, TreeNode nodeTarget, DragDropEffects effect)
        {
            if (nodeSource == null || nodeSource.Parent == null || nodeTarget == null || (nodeTarget == nodeSource)) { return false; }

            DragDropEventArgs arg = new DragDropEventArgs(nodeSource, nodeTarget, effect);

            if (effect == DragDropEffects.Move)
            {
                // parent can't be moved to child
                TreeNode n = nodeTarget;
                for (; n != null; n = n.Parent)
                {
                    if (n == nodeSource)
                    {
                        arg.Result = false;
                        break;
                    }
                }
            }

            if (arg.Result && DragDropCan != null)
            {
                if (cacheCanDrop != null && cacheCanDrop.NodeSource == nodeSource && cacheCanDrop.NodeTarget == nodeTarget &&
                    cacheCanDrop.Effect == effect)
                {
                    return cacheCanDrop.Result;
                }

                DragDropCan(this, arg);

                cacheCanDrop = arg;
            }

            return arg.Result;
        }
        /// <summary>
        /// When a node moves down under its current parent, its removal shifts later siblings up by
        /// one, so the index is reduced. Example: source at index 1, drop after sibling 2 gives
        /// index 3; after removal the intended place is index 2.
        /// </summary>
        private void DoMoveOrCopy(TreeNode nodeSource, TreeNode nodeTarget, int index, DragDropEffects effect)
        {
            if (effect == DragDropEffects.Move && nodeSource.Parent == nodeTarget && nodeSource.Index < index)
            {
                //
                // Moving down to be kept in place for the target node
                //
                index -= 1;
            }

            DragDropMoveEventArgs arg = new DragDropMoveEventArgs(nodeSource, nodeTarget, index, effect);

            if (DragDropMove != null)
            {
                DragDropMove(this, arg);
            }

            // A DragDropMove handler that sets NativeDrop to false takes over the change, and the
            // tree is left untouched.
            if (!arg.NativeDrop) { return; }

            if (effect == DragDropEffects.Move)
            {
                nodeSource.Parent.Nodes.Remove(nodeSource);
                nodeTarget.Nodes.Insert(index, nodeSource);
                nodeTarget.Expand();
                this.SelectedNode = nodeSource;
            }
            else if (effect == DragDropEffects.Copy)
            {
                // Copy inserts a clone and leaves the selection unchanged; Move selects the moved
                // node.
                nodeTarget.Nodes.Insert(index, (TreeNode)nodeSource.Clone());
                nodeTarget.Expand();
            }
        }

        /// <summary>
        /// Feedback is erased first, then the drop zone is worked out again from the drop point
        /// with the same 5-pixel rule as OnDragOver, and DoMoveOrCopy receives the parent and
        /// sibling index or, for a drop into a node, an index after its children. Only Copy and
        /// Move effects are acted on.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);

            CleanDragAndDrop();

            if (e.Effect != DragDropEffects.Copy && e.Effect != DragDropEffects.Move)
                return;

            Point location = this.PointToClient(new Point(e.X, e.Y));
            TreeNode nodeTarget = this.GetNodeAt(location);
            TreeNode nodeSource = ((TreeNode)e.Data.GetData(e.Data.GetFormats()[1]));

            if (location.Y < (nodeTarget.Bounds.Top + 5) && CanDragDrop(nodeSource, nodeTarget.Parent, e.Effect))
            {
                // The top zone inserts at the target's index, before it; the bottom zone inserts
                // at index + 1.
                this.DoMoveOrCopy(nodeSource, nodeTarget.Parent, nodeTarget.Index, e.Effect);
            }
            else if (location.Y > (nodeTarget.Bounds.Bottom - 5) && CanDragDrop(nodeSource, nodeTarget.Parent, e.Effect))
            {
                this.DoMoveOrCopy(nodeSource, nodeTarget.Parent, nodeTarget.Index + 1, e.Effect);
            }
            else if (nodeTarget != nodeSource && CanDragDrop(nodeSource, nodeTarget, e.Effect))
            {
                // Appends after any existing children; with no children the index is 0.
                if (nodeTarget.LastNode != null)
                {
                    this.DoMoveOrCopy(nodeSource, nodeTarget, nodeTarget.Nodes.Count, e.Effect);
                }
                else // TargetNode has no child
                {
                    this.DoMoveOrCopy(nodeSource, nodeTarget, 0, e.Effect);
                }
            }
        }
        #endregion

        /// <summary>
        /// Drop mode chosen in OnDragOver: no feedback, insert before the target, insert after it,
        /// or drop into it as a child.
        /// </summary>
        private enum DropFeedbackType
        {
            None,
            TopLine,
            BottomLine,
            Background
        }
    }
}
