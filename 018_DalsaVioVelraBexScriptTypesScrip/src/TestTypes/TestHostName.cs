/*
 * A host name check that starts with an empty Name. When copied, it takes the source's Name in
 * addition to what the base copy constructor carries.
 */
using System;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes
{
	public sealed class TestHostName : TestStringName
	{
		public TestHostName()
            : base()
		{
            Name = string.Empty;
		}

        public TestHostName(TestHostName test)
            : base(test)
		{
			if ( test == null )
				throw new ArgumentNullException("test");
            Name = test.Name;
		}
	}
}
