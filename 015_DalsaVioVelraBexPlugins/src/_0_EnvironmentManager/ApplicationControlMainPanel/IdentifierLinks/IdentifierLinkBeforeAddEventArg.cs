namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationControlMainPanel.IdentifierLinks
{
    using System;
    /// <summary>
    /// Event argument for pending add of a new identifier link
    /// </summary>
    public class IdentifierLinkBeforeAddEventArg : EventArgs
    {
        /// <summary>
        /// Gets/Sets a value indicating whether the adding is to be canceled or not
        /// </summary>
        public bool CancelAdd { get; set; }

        /// <summary>
        /// Gets the identifier link Guid
        /// </summary>
        public Guid LinkGuid { get; private set; }

        /// <summary>
        /// Gets the identifier link name
        /// </summary>
        public string LinkName { get; private set; }

        /// <summary>
        /// Initializes a new instance of the IdentifierLinkBeforeAddEventArg class.
        /// </summary>
        /// <param name="linkGuid">Identifier link guid</param>
        /// <param name="linkName">Identifier link name</param>
        public IdentifierLinkBeforeAddEventArg(Guid linkGuid, string linkName)
        {
            // A pending add goes ahead unless a handler sets this to true.
            this.CancelAdd = false;
            // The guid and name are fixed at construction; handlers can read them but only change
            // CancelAdd.
            this.LinkGuid = linkGuid;
            this.LinkName = linkName;
        }
    }
}
