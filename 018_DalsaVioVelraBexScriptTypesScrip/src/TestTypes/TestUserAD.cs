/*
 * Checks an Active Directory user by name. The name uses an editor type loaded by name from the
 * plugin assembly and a converter that passes strings straight through.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.ComponentModel.Design;
using DalsaVio._Utils;
using DalsaVio._Types;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes
{
    public sealed class TestUserAD : TestStringName
    {
	    #region Constructors
		// Default
		public TestUserAD() : base()
		{
			// Starts empty so that the editor opens on a blank value rather than null.
			Name = String.Empty;
		}

		// Copy
		public TestUserAD(TestUserAD test) : base(test)
		{
			if (test == null) throw new ArgumentNullException("test");

			// The copy takes the user name held by test.
			Name = test.Name;
		}
		#endregion

		#region Properties
		[Editor("DalsaVio.VelraBex.PluginsArea.ScriptResourcesPanels.CustomUITypeEditors.Editor.TestUserADUITypeEditor, DalsaVio.VelraBex.PluginArea, PublicKeyToken=52d66d70ab8a351a", typeof(UITypeEditor))]
		[LocalizableCategory("Properties", 0, "generic_action_settings")]
		[LocalizableName("Name")]
		[Rank(1)]
		[TypeConverter(typeof(TestUserADTypeConverter))]
		public override string Name
		{
			get;
			set;
		}
		#endregion
	}
}
