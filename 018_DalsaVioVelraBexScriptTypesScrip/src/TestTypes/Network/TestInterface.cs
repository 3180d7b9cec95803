/*
 * Checks a single network interface name stored in Name. It attaches an interface picker editor
 * from the plugin assembly and a single-interface converter, and it uses the name unchanged as its
 * label.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using DalsaVio.VelraBex.Types.CustomTypeConverters;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.Network
{
    public sealed class TestInterface : TestStringValue
    {
	    #region Constructors
		// Default
		public TestInterface() : base()
		{
			// Starts empty so that the editor and the label never receive null.
			Name = String.Empty;
		}

		// Copy
		public TestInterface(TestInterface test) : base(test)
		{
			if (test == null) throw new ArgumentNullException("test");

			Name = test.Name;
		}
		#endregion

		#region Properties
		[Editor("DalsaVio.VelraBex.PluginsArea.ScriptResourcesPanels.CustomUITypeEditors.SingleNetInterfaceUIEditor, DalsaVio.VelraBex.PluginArea, PublicKeyToken=52d66d70ab8a351a", typeof(UITypeEditor))]
		[LocalizableCategory("Properties", 0, "generic_action_settings")]
		[LocalizableName("Value")]
		[Rank(1)]
		[TypeConverter(typeof(SingleInterfaceConverter))]
		public override string Name
		{
			get;
			set;
		}

		[Browsable(false)]
		public override string ToLabelParameters
		{
			get
			{
				// Returns the raw name without GetConfParameters, unlike TestIP.
				return this.Name;
			}
		}
		#endregion
	}
}
