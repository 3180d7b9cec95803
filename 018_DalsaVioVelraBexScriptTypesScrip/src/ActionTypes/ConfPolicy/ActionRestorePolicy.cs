/*
 * Script action that carries no settings of its own. It only adds a copy constructor and empty
 * label parameters to Action, so its label shows no parameter text.
 */
using System;
using System.ComponentModel;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.StatementGuidTypeConverters;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes.ConfPolicy
{
    public class ActionRestorePolicy : Action
    {
        public ActionRestorePolicy()
        {

        }

        /// <summary>
        /// There are no fields here to copy beyond what base(action) handles.
        /// </summary>
        public ActionRestorePolicy(ActionRestorePolicy action)
            :base(action)
        {

        }


        [Browsable(false)]
        public override string ToLabelParameters
        {
            get
            {
                return string.Empty;
            }
        }

    }
}
