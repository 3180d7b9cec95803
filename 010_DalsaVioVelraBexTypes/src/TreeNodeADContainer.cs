/*
 * A node that is never selectable, used for container and builtin-domain entries. It derives from
 * TreeNode rather than TreeNodeAD, so the editor's "as TreeNodeAD" casts give null for it and OK
 * stays disabled.
 */
namespace DalsaVio.VelraBex._Types
{
    using DalsaVio._Localization;

    /// <summary>
    /// Container.
    /// </summary>
    internal sealed class TreeNodeADContainer : System.Windows.Forms.TreeNode
    {
        #region Constructor

        /// <summary>
        /// Construct an treenodead.
        /// </summary>
        public TreeNodeADContainer(string text)
            : base(text, 4, 4)
        {
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Get selectable.
        /// </summary>
        public bool Selectable
        {
            get { return false; }
        }

        #endregion Properties
    }
}
