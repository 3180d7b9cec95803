/*
 * A check with one ENetworkEnforcement setting, which defaults to NoRecommendation and is carried
 * over by the copy constructor. Its label text comes from the property's display converter, with
 * the enum member name as a fallback. The value is written as a NetworkState XML attribute after
 * the base attributes.
 */
using System.Diagnostics.Contracts;
using DalsaVio._Controls;
using DalsaVio._Utils;
using System.Xml;
using System.ComponentModel;
using System;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes
{
	public class TestNetworkEnforcement : Test
	{
		[EnumDisplayControl(null, typeof(ENetworkEnforcement), typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new string[] { "__enum_networkenforcement_allow__", "__enum_networkenforcement_isolate__", "__enum_networkenforcement_noaccess__", "__enum_networkenforcement_norecommendation__" }, typeof(ENetworkEnforcement), typeof(GenericEnumTypeConverter))]
        [LocalizableCategory("Properties", 0, "generic_action_settings")]
        [LocalizableName("__param_action_networkenforcemnt1__")]
        [Rank(1)]
        public ENetworkEnforcement NetworkState { get; set; }

		public TestNetworkEnforcement()
		{
			NetworkState = ENetworkEnforcement.NoRecommendation;
		}

        public TestNetworkEnforcement(TestNetworkEnforcement test)
            : base(test)
		{
			if ( test == null )
				throw new ArgumentNullException("test");
			NetworkState = test.NetworkState;
		}

        [Browsable(false)]
        public override string ToLabelParameters
        {
            get
            {
                // Looks up the NetworkState property metadata so that the label uses the text
                // produced by the property's converter. If no handler or property info is found,
                // the raw enum name is used instead.
                PropertyHandlerInfo info = PropertyHandlerInfo.GetPropertyHandlerInfo(this, "NetworkState");
                if (info != null && info.info != null)
                    return info.ConvertToString(this);
                
                return NetworkState.ToString();
            }
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            base.ToXmlCallBack(sender, w);

            XmlUtils.WriteAttribute(this, "NetworkState", NetworkState, w);
        }
	}
}
