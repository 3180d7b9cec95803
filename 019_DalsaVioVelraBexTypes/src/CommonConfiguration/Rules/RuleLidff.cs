/*
 * Declares a sealed RuleLid subclass with no members of its own: a parameterless constructor and
 * one that passes an existing RuleLid to the base constructor.
 */
using System.Diagnostics.CodeAnalysis;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;

namespace DalsaVio.VelraBex.Types.CommonConfiguration.Rules
{
	[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Lidff")]
    public sealed class RuleLidff : RuleLid
    {
        public RuleLidff()
        {
        }
        public RuleLidff(RuleLid from) : base(from)
        {
        }
    }

}
