using System;
using System.CodeDom;
using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes
{
    /// <summary>
    /// Log action whose text is kept in Name, which starts as an empty string rather than null.
    /// </summary>
    public sealed class ActionLog : ActionStringValue
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="ActionLog"/> class.
        /// </summary>
        public ActionLog()
        {
            Name = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="ActionLog"/> class.
        /// </summary>
        /// <param name="action">The action.</param>
        public ActionLog(ActionLog action)
            : base(action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            // Name is assigned again after the base copy so the log text always follows the
            // source.
            Name = action.Name;
        }
        #endregion
    }
}
