/*
 * Data for TreeViewEx's drag checks: the DragAllow handler gets the dragged node with no target,
 * and the DragDropCan handler gets the source node, target node and effect. Handlers answer
 * through Result.
 */
using System;
using System.Windows.Forms;

namespace DalsaVio._Types
{
    /// <summary>
    /// EventArgs for the DragDropEventHandler
    /// Just provide additional information about the drag & drop
    /// </summary>
    public class DragDropEventArgs
    {
        private TreeNode _nodeSource;
        private TreeNode _nodeTarget;
        private DragDropEffects _effect;
        
        public TreeNode NodeSource
        {
            get { return _nodeSource; }
        
        }
        public TreeNode NodeTarget
        {
            get { return _nodeTarget; }
        
        }
        public DragDropEffects Effect
        {
            get { return _effect; }
            set { _effect = value; }

        }
        /// <summary>
        /// Starts true, so a drop is allowed unless a check or handler sets it to false; TreeViewEx
        /// caches this value per source, target and effect.
        /// </summary>
        private Boolean _result = true;
        public Boolean Result
        {
            get { return _result; }
            set { _result = value; }
        
        }

        public DragDropEventArgs(TreeNode nodeSource, TreeNode nodeTarget, DragDropEffects effect)
        {
            this._nodeSource = nodeSource;
            this._nodeTarget = nodeTarget;
            this._effect = effect;
        }
    }
}
