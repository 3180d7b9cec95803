/*
 * Holds a single eNetworkEnforcement choice as the parameter of the network enforcement check,
 * defaulting to NoRecommendation. The label shows the converter's display text when a property
 * handler is found. The conf output always uses the enum member name, so conf files do not depend
 * on display text. The value is also saved as a NetworkState XML attribute after the base
 * attributes.
 */
using System.ComponentModel;
using DalsaVio;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Types;
using DalsaVio._Controls;
using DalsaVio._Utils;
using System.Xml;

namespace DalsaVio.VelraBex.Plugins {
    public class TestNetworkEnforcement : Test {
        #region Constructors
        public TestNetworkEnforcement()
            : base() {
        }

        public TestNetworkEnforcement(TestNetworkEnforcement test)
            : base(test) {
        }

        #endregion Constructors

        #region Properties

        private eNetworkEnforcement _NetworkState = eNetworkEnforcement.NoRecommendation;
        [LocalizableCategory("Properties", 0, 37), Rank(1),
         LocalizableName("__param_action_networkenforcemnt1__"),
         LocalizableEnumTypeConverter(new string[] { "__enum_networkenforcement_allow__",
                                                     "__enum_networkenforcement_isolate__",
                                                     "__enum_networkenforcement_noaccess__",
                                                     "__enum_networkenforcement_norecommendation__"},
                                                     typeof(eNetworkEnforcement), typeof(GenericEnumTypeConverter)), EnumDisplayControl(null, typeof(eNetworkEnforcement))]
        public eNetworkEnforcement NetworkState {
            get { return _NetworkState; }
            set { _NetworkState = value; }
        }

        #endregion Properties

        #region Conf Xml Methods
        [Browsable(false)]
        public override string ToLabelParameters {
            get {
                // When the handler or its info is null, the enum member name set on the next line
                // is kept as the label text.
                PropertyHandlerInfo info = PropertyHandlerInfo.GetPropertyHandlerInfo(this, "NetworkState");
                string res = this.NetworkState.ToString();
                if ((info != null) && (info.info != null)) {
                    res = info.ConvertToString(this);
                }
                return Test.GetConfParameters(res);
            }
        }

        [Browsable(false)]
        public override string ToConfParameters {
            get {
                // Uses the enum member name directly, for example NoRecommendation, independent of
                // the display text shown in the label.
                return Test.GetConfParameters(this._NetworkState.ToString());
            }
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w) {
            base.ToXmlCallBack(sender, w);
            // Written after the base Type and DiffId attributes.
            XmlUtils.WriteAttribute(this, "NetworkState", this.NetworkState, w);
        }
        #endregion Conf Xml Methods
    }
}
