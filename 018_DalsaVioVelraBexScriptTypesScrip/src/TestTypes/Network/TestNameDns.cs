/*
 * Checks a DNS name held in the inherited Name value. It starts it empty and copies it in the copy
 * constructor.
 */
using System;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.Network
{
    public sealed class TestNameDns : TestStringName
    {
	    #region Constructors
		// Default
		public TestNameDns() : base()
		{
			Name = String.Empty;
		}

		// Copy
		public TestNameDns(TestNameDns test) : base(test)
		{
			if (test == null) throw new ArgumentNullException("test");

			Name = test.Name;
		}
		#endregion
	}
}
