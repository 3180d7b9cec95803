/*
 * Script action that carries no settings of its own: it has no fields, and its label parameters
 * are empty.
 */
using System;
using System.ComponentModel;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes.Antivirus
{
    public class ActionAntivirusStopScan : Action
    {
        public ActionAntivirusStopScan()
        {

        }

        /// <summary>
        /// No fields of its own, so only base(action) takes part in copying.
        /// </summary>
        public ActionAntivirusStopScan(ActionAntivirusStopScan action)
            : base(action)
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
