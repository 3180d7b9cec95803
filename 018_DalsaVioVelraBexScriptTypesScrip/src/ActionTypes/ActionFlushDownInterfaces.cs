using System;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.Network;
using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio._Utils;
using System.Drawing.Design;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes
{
    /// <summary>
    /// Takes no parameters of its own; only ActionType and the base statement data are saved.
    /// </summary>
    public class ActionFlushDownInterfaces : Action
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="ActionFlushDownInterfaces"/> class.
        /// </summary>
        public ActionFlushDownInterfaces()
        {
        }

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="ActionFlushDownInterfaces"/> class.
        /// </summary>
        public ActionFlushDownInterfaces(ActionFlushDownInterfaces action): base(action)
        {
        }
        #endregion
    }
}
