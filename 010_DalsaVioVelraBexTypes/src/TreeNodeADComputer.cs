namespace DalsaVio.VelraBex._Types
{
    /// <summary>
    /// Active Directory computer node.
    /// </summary>
    internal sealed class TreeNodeADComputer : TreeNodeAD
    {
        #region Constructor

        /// <summary>
        /// Construct an treenodead.
        /// </summary>
        public TreeNodeADComputer(string text)
            : base(text, 3, 3)
        {
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Get selectable.
        /// </summary>
        public override bool Selectable
        {
            // Computers can always be picked for a policy.
            get { return true; }
        }

        #endregion Properties
    }
}
