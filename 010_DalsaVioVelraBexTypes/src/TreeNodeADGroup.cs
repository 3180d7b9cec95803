namespace DalsaVio.VelraBex._Types
{
    using DalsaVio._Localization;

    /// <summary>
    /// Active directory group node.
    /// </summary>
    internal sealed class TreeNodeADGroup : TreeNodeAD
    {
        #region Constructor

        /// <summary>
        /// Construct an treenodead.
        /// </summary>
        public TreeNodeADGroup(string text)
            : base(text, 2, 2)
        {
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Get selectable.
        /// </summary>
        public override bool Selectable
        {
            // Groups can always be picked for a policy.
            get { return true; }
        }

        #endregion Properties
    }
}
