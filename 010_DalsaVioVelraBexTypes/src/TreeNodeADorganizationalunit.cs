/*
 * An organizational-unit node whose selectability is fixed when it is created. The editor uses the
 * two-argument constructor and passes its EnabledOU setting; the one-argument constructor keeps
 * the default of true.
 */
namespace DalsaVio.VelraBex._Types
{
    /// <summary>
    /// Organizational unit.
    /// </summary>
    internal sealed class TreeNodeADorganizationalunit : TreeNodeAD
    {
        #region Fields

        /// <summary>
        /// Read-only after construction; changing EnabledOU later does not affect nodes that
        /// already exist.
        /// </summary>
        private bool _select = true;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Construct an treenodead.
        /// </summary>
        public TreeNodeADorganizationalunit(string text, bool selectable)
            : base(text, 5, 5)
        {
            this._select = selectable;
        }

        /// <summary>
        /// Construct an treenodead.
        /// </summary>
        public TreeNodeADorganizationalunit(string text)
            : base(text, 5, 5)
        {
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Get selectable.
        /// </summary>
        public override bool Selectable
        {
            get { return this._select; }
        }

        #endregion Properties
    }
}
