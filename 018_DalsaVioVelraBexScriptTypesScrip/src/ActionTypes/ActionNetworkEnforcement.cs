/*
 * Models a script action that sets one network enforcement state, which defaults to
 * NoRecommendation. The label text comes from the property's localized converter when one can be
 * found for NetworkState, and from the enum's own name otherwise. Saving writes the state as an
 * attribute after the base action's attributes.
 */
using System;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;
using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio._Utils;
using System.Xml;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes
{
    public class ActionNetworkEnforcement : Action
    {
        private ENetworkEnforcement _NetworkState = ENetworkEnforcement.NoRecommendation;

        public ActionNetworkEnforcement()
            : base()
        {
        }

        public ActionNetworkEnforcement(ActionNetworkEnforcement action)
            : base(action)
        {
            // A null source is rejected in the base copy constructors, so this copy only runs with
            // a non-null source.
            _NetworkState = action._NetworkState;
        }

        [EnumDisplayControl(typeof(ENetworkEnforcement), true)]
        [LocalizableEnumTypeConverter(
            new[]
            {
                "__enum_networkenforcement_allow__",
                "__enum_networkenforcement_isolate__",
                "__enum_networkenforcement_noaccess__",
                "__enum_networkenforcement_norecommendation__"
            },
            typeof(ENetworkEnforcement),
            typeof(GenericEnumTypeConverter))]
        [LocalizableCategory("Properties", 0, "generic_action_settings")]
        [LocalizableName("__param_action_networkenforcemnt1__")]
        [Rank(1)]
        public ENetworkEnforcement NetworkState
        {
            get { return _NetworkState; }
            set { _NetworkState = value; }
        }

        /// <summary>
        /// Gets the label parameters (Ex: "label param")
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override string ToLabelParameters
        {
            get 
            {
                // Looks up the handler for NetworkState so that the label shows the localized enum
                // text from the converter declared on that property.
                PropertyHandlerInfo phi = PropertyHandlerInfo.GetPropertyHandlerInfo(this, "NetworkState");
                // Falls back to the raw enum name when no handler or property info is found, so
                // the label is never left empty.
                return phi != null && phi.info != null ? phi.ConvertToString(this) : NetworkState.ToString(); 
            }
        }

        /// <summary>
        /// Saves the
        /// <see cref="ActionNetworkEnforcement"/> object to disk.
        /// </summary>
        /// <param name="sender">Sender Object.</param>
        /// <param name="w"><see cref="XmlTextWriter">XmlTextWriter</see> object where data has to be written into.</param>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // call base class code
            base.ToXmlCallBack(sender, w);

            // Now write whatever you need
            XmlUtils.WriteAttribute(this, "NetworkState", NetworkState, w);
        }
    }
}
