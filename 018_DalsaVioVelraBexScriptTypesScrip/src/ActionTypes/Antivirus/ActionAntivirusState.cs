/*
 * Script action with one on/off setting, Power, edited through the same localized enum display and
 * converter attributes as the other antivirus actions. It is marked Obsolete, and its message says
 * the action is no longer reachable from the console because turning off the guard through WMI is
 * no longer allowed. Any code that still uses it therefore gets a compiler warning. Copying,
 * labelling and XML output follow the WaitEnd pattern: copy the field, localize its name, then
 * write it as an attribute after the base.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes.Antivirus
{
    [Obsolete("Cette action n'est plus accessible depuis la console car on n'autorise plus la désactivation du guard via WMI")]
    public class ActionAntivirusState : Action
    {
        /// <summary>
        /// Backing field for Power; it stays at default(EOnOff) unless it is set or copied.
        /// </summary>
        private EOnOff _Power;

        [Rank(2)]
        [LocalizableCategory("Properties", 0, "generic_action_settings")]
        [LocalizableName("__avp_power__")]
        [EnumDisplayControl
                    (
                    new string[] { "generic_notification_enabled", "generic_notification_disabled" },
                    typeof(EOnOff), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, true, false
                    )]
        [LocalizableEnumTypeConverter(new string[] { "On", "Off" }, typeof(EOnOff), typeof(DalsaVio._Utils.GenericEnumTypeConverter))]
        public EOnOff Power
        {
            get { return _Power; }
            set { _Power = value; }
        }

        
        public ActionAntivirusState()
        {

        }

        public ActionAntivirusState(ActionAntivirusState action)
            :base(action)
        {
            // The base constructor has already received action by this point, so a null argument
            // reaches base(action) before this throws.
            if(action == null)
            {
                throw new ArgumentNullException("action");
            }

            _Power = action._Power;
        }

        
        [Browsable(false)]
        public override string ToLabelParameters
        {
            get
            {
                // Power's enum name serves as the Messages key for the label text.
                return Messages.GetString(Power.ToString(), true);
            }
        }


        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // Power is written after whatever the base callback emits.
            base.ToXmlCallBack(sender, w);            

            XmlUtils.WriteAttribute(this, "Power", Power, w);
        }


    }
}
