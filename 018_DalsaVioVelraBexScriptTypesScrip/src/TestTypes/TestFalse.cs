/*
 * A check with no settings of its own, registered for ECheck.CheckFalse. Its empty
 * ToLabelParameters makes Label show just the helper name.
 */
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using DalsaVio._Controls;
using DalsaVio._Localization;
using System.ComponentModel;
using DalsaVio._Utils;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes
{
	public sealed class TestFalse : Test
	{
        public TestFalse()
		{
		}

        public TestFalse(TestFalse test)
            : base(test)
		{
		}

        [Browsable(false)]
        public override string ToLabelParameters
        {
            get { return string.Empty; }
        }
	}
}
