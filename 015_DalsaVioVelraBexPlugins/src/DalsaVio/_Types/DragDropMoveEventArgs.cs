/*
 * Describes a drop that TreeViewEx is about to carry out: the node, the new parent, the position
 * and whether it is a move or a copy. The DragDropMove handler can let the tree change itself or
 * do the change on its own.
 */
using System;
using System.Windows.Forms;

namespace DalsaVio._Types {
    public class DragDropMoveEventArgs : EventArgs 
	{
        private TreeNode _nodeSource;
        private TreeNode _nodeTarget;
        /// <summary>
        /// Position in NodeTarget's Nodes; for a move down under the same parent it is already
        /// reduced by one.
        /// </summary>
        private int  _index;
        private DragDropEffects  _effect;
        /// <summary>
        /// True by default, which makes TreeViewEx move or copy the node itself; a handler sets it
        /// to false to stop that.
        /// </summary>
        private Boolean _nativeDrop = true;

        public DragDropMoveEventArgs(TreeNode nodeSource, TreeNode nodeTarget, int index, DragDropEffects effect)
        {
            this._nodeSource = nodeSource;
            this._nodeTarget = nodeTarget;
            this._index = index;
            this._effect = effect;
        }
        public Boolean NativeDrop
        {
            get { return _nativeDrop; }
            set { _nativeDrop = value; }
        
        }
        public TreeNode NodeSource
        {
            get { return _nodeSource; }
        
        }
        public TreeNode NodeTarget
        {
            get { return _nodeTarget; }
        
        }
        public int Index
        {
            get { return _index; }
        
        }
        public DragDropEffects Effect
        {
            get { return _effect; }
        
        }

   }
}
