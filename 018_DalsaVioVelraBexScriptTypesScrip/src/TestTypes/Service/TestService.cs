/*
 * Checks a service by its name, held in the inherited Name value, which starts empty.
 */
using System;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.Service
{
    public sealed class TestService : TestStringName
    {
	    #region Constructors
		// Default
		public TestService() : base()
		{
			Name = String.Empty;
		}

		// Copy
		public TestService(TestService test) : base(test)
		{
			if (test == null) throw new ArgumentNullException("test");

			Name = test.Name;
		}
		#endregion
	}
}
