/*
 * Forms the abstract base for registry tests, holding the root key, the key path and a redirection
 * on/off switch. Subclasses chain their copy constructors through this one so the three fields are
 * copied first. The label covers only root and path. The XML writer emits all three attributes
 * after the base Test attributes.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.Registry
{
    public abstract class TestRegRoot : Test
	{
	    #region Constructors
		// Default
		protected TestRegRoot() : base()
		{
		}

		// Copy
		protected TestRegRoot(TestRegRoot test) : base(test)
		{
			if (test == null) throw new ArgumentNullException("test");

			// Copies all three root fields, and subclasses copy their own fields afterwards.
			RegRoot = test.RegRoot;
			RegistryRedirection = test.RegistryRedirection;
			Path = test.Path;
		}
		#endregion

		#region Properties
		[LocalizableCategory("Properties", 0, "generic_action_settings")]
		[EnumDisplayControlAttribute(null, typeof(ERegRoot), typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableName("__g_column_rootkey__")]
		[Rank(1)]
		public ERegRoot RegRoot
		{
		    get;
		    set;
		}

		[LocalizableCategory("Properties", 0, "generic_action_settings")]
		[LocalizableName("__g_column_regkey__")]
		[Rank(2)]
		public string Path
		{
		    get;
		    set;
		} = "";

        /// <summary>
        /// Ranks 6 so that it shows after the Rank 3 to 5 fields that subclasses add. The two
        /// localized names and images follow the enum's enabled/disabled order.
        /// </summary>
        [LocalizableCategory("Properties", 0, "generic_action_settings")]
        [LocalizableEnumTypeConverter(new string[] { "__g_script_test_registry_redirection_enabled__", "__g_script_test_registry_redirection_disabled__" }, typeof(eEnabledDisabled), typeof(GenericEnumTypeConverter))]
        [EnumDisplayControlAttribute(EnumType = typeof(eEnabledDisabled), ControlType = typeof(EnumDisplayControl), Images = new String[] { "generic_notification_enabled", "generic_notification_disabled" })]
        [LocalizableName("__g_script_test_registry_redirection__")]
        [Rank(6)]
        public eEnabledDisabled RegistryRedirection
        {
            get;
            set;
        }
        #endregion

		#region Behaviour
		[Browsable(false)]
		public override string ToLabelParameters
		{
			get
			{
				// Leaves RegistryRedirection out, so two tests that differ only in redirection get
				// the same label.
				return String.Format(CultureInfo.InvariantCulture, "{0}:{1}",
					this.RegRoot,
					this.Path);
			}
		}
		#endregion

		#region public
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			base.ToXmlCallBack(sender, w);

			XmlUtils.WriteAttribute(this, "RegRoot", RegRoot, w);
			XmlUtils.WriteAttribute(this, "Path", Path, w);
            XmlUtils.WriteAttribute(this, "RegistryRedirection", RegistryRedirection, w);
		}
		#endregion
	}
}
