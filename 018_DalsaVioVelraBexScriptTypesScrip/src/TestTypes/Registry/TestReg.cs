/*
 * Checks a registry key by root and path only, inheriting all state from TestRegRoot.
 */
using Microsoft.Win32;
using DalsaVio._Controls;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.Registry
{
    public class TestReg : TestRegRoot
	{
	    #region Constructors
		// Default
		public TestReg() : base()
		{
		}

		// Copy
		public TestReg(TestReg test) : base(test)
		{
		}
		#endregion
	}
}
