namespace DalsaVio.VelraBex._Types
{
    /// <summary>
    /// Active Direcotry root node.
    /// </summary>
    internal sealed class TreeNodeADRoot : TreeNodeAD
    {
        #region Constructor

        /// <summary>
        /// Construct an treenodead.
        /// </summary>
        public TreeNodeADRoot(string text)
            : base(text, 0, 0)
        {
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Get selectable.
        /// </summary>
        public override bool Selectable
        {
            // The domain root itself can never be picked.
            get { return false; }
        }

        #endregion Properties
    }
}
