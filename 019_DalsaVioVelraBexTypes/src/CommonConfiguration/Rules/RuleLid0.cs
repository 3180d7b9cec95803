/*
 * Declares a sealed RuleLid subclass whose constructors only defer to the base.
 */
namespace DalsaVio.VelraBex.Types.CommonConfiguration.Rules
{
    public sealed class RuleLid0 : RuleLid
    {
        public RuleLid0()
        {
        }

        public RuleLid0(RuleLid from)
            : base(from)
        {
        }
    }
}
