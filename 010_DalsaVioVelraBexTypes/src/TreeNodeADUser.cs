namespace DalsaVio.VelraBex._Types
{
    /// <summary>
    /// Active directory user.
    /// </summary>
    internal sealed class TreeNodeADUser : TreeNodeAD
    {
        #region Constructor

        /// <summary>
        /// Construct an track node AD using text.
        /// </summary>
        public TreeNodeADUser(string text)
            : base(text, 1, 1)
        {
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Get selectable.
        /// </summary>
        public override bool Selectable
        {
            // Users can always be picked for a policy.
            get { return true; }
        }

        #endregion Properties
    }
}
