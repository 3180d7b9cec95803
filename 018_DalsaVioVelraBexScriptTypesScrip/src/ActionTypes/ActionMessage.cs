using System;
using DalsaVio._Localization;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes
{
    /// <summary>
    /// Message action whose text is kept in Name, which starts as an empty string.
    /// </summary>
    public sealed class ActionMessage : ActionStringValue
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="ActionMessage"/> class.
        /// </summary>
        public ActionMessage()
        {
            Name = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="ActionMessage"/> class.
        /// </summary>
        /// <param name="action">The action.</param>
        public ActionMessage(ActionMessage action) : base(action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            // Name is assigned again after the base copy so the message text always follows the
            // source.
            Name = action.Name;
        }
        #endregion
    }
}
