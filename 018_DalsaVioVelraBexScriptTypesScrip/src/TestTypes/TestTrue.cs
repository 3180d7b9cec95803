/*
 * Defines a test with no parameters, whose label is empty.
 */
using System;
using System.ComponentModel;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes
{
    public sealed class TestTrue : Test
	{
	    #region Constructors
		// Default
		public TestTrue() : base()
		{
		}

		// Copy
		public TestTrue(TestTrue test) : base(test)
		{
		}
		#endregion

		#region Properties
		[Browsable(false)]
		public override string ToLabelParameters
		{
			get
			{
				return String.Empty;
			}
		}
		#endregion
	}
}
