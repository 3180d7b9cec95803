/*
 * Script action that carries no settings of its own: it adds no fields to the base Action, and its
 * label parameters are empty, so the label gets no extra text.
 */
using System;
using System.ComponentModel;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes.Antivirus
{
    public class ActionAntivirusForceUpdate : Action
    {
        public ActionAntivirusForceUpdate()
        {

        }

        /// <summary>
        /// This type has no fields, so nothing is copied here beyond what base(action) handles.
        /// </summary>
        public ActionAntivirusForceUpdate(ActionAntivirusForceUpdate action)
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
