/*
 * Script action with one setting, WaitEnd, an on/off choice that the property grid shows through
 * the localized enum display and converter attributes. The copy constructor carries WaitEnd over,
 * ToLabelParameters turns it into localized text, and ToXmlCallBack writes it as an attribute
 * after the base output.
 */
using System;
using System.ComponentModel;
using System.Xml;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes.Antivirus
{
    public class ActionAntivirusStartScan : Action
    {
        /// <summary>
        /// Backing field for WaitEnd; the parameterless constructor leaves it at default(EOnOff).
        /// </summary>
        private EOnOff _WaitEnd;

        [LocalizableCategory("Properties", 0, "generic_action_settings")]
        [LocalizableName("__avp_waitscan__")]
        [Rank(2)]
        [EnumDisplayControl
                    (
                    new string[] { "generic_notification_enabled", "generic_notification_disabled" },
                    typeof(EOnOff), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, true, false
                    )]
        [LocalizableEnumTypeConverter(new string[] { "On", "Off" }, typeof(EOnOff), typeof(DalsaVio._Utils.GenericEnumTypeConverter))]
        public EOnOff WaitEnd
        {
            get { return _WaitEnd; }
            set { _WaitEnd = value; }
        }

       
        public ActionAntivirusStartScan()
        {

        }

        public ActionAntivirusStartScan(ActionAntivirusStartScan action)
            : base(action)
        {
            // This check runs only after base(action) has run, so the base constructor receives a
            // null argument before this throws.
            if(action == null)
            {
                throw new ArgumentNullException("action");
            }

            _WaitEnd = action._WaitEnd;
        }

        [Browsable(false)]
        public override string ToLabelParameters
        {
            get
            {
                // The enum member's name is used as the Messages key, so the label follows the
                // current WaitEnd value.
                return Messages.GetString(WaitEnd.ToString(), true);
            }
        }


        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // The base attributes are written first, and WaitEnd is added after them.
            base.ToXmlCallBack(sender, w);            

            XmlUtils.WriteAttribute(this, "WaitEnd", WaitEnd, w);
        }

    }
}
