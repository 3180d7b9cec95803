/*
 * Checks that a named service is in a given state, which defaults to running. The label looks up
 * the state's display name by reflection on the ServiceState attribute. The XML holds both the
 * enum name and its integer.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.Service
{
    public sealed class TestServiceState : TestStringName
    {
	    #region Constructors
		// Default
		public TestServiceState() : base()
		{
			Name = String.Empty;
			ServiceState = EServiceState.ServiceRunning;
		}

		// Copy
		public TestServiceState(TestServiceState test) : base(test)
		{
			if (test == null) throw new ArgumentNullException("test");

			Name = test.Name;
			ServiceState = test.ServiceState;
		}

		#endregion

		#region Properties
		[LocalizableCategory("Properties", 0, "generic_action_settings")]
		[LocalizableEnumTypeConverter(new string[] { "SERVICE STOPPED", "SERVICE RUNNING" }, typeof(EServiceState), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControlAttribute(null, typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableName("__g_column_state__")]
		[Rank(2)]
		public EServiceState ServiceState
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
				// The state's integer picks a name from the attribute: 1 selects "SERVICE
				// RUNNING", which is then localized. Any value other than 0 or 1 falls outside the
				// two-entry array and throws.
				LocalizableEnumTypeConverterAttribute attr = GetType().GetProperty("ServiceState").GetCustomAttributes(typeof(LocalizableEnumTypeConverterAttribute), false)[0] as LocalizableEnumTypeConverterAttribute;

				return String.Format(CultureInfo.InvariantCulture, "{0}:{1}",
					Name,
					Messages.GetString(attr.LocalizableNames[(int)ServiceState], true));
			}
		}
		#endregion

		#region Xml
		public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
		{
			base.ToXmlCallBack(sender, w);

			XmlUtils.WriteAttribute(this, "ServiceState", ServiceState, w);
			// Stores the integer alongside the name, so readers can use either form.
			XmlUtils.WriteAttribute(this, "ServiceStateInt", ((int)ServiceState).ToString(CultureInfo.InvariantCulture), w);
		}
		#endregion
	}
}
