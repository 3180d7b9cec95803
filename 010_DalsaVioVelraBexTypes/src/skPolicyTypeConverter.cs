/*
 * GetEntities maps this converter type to TypeCore's policies.
 */
namespace DalsaVio.VelraBex._Types
{
    public sealed class skPolicyTypeConverter : skEntityGuidTypeConverter
    {
    }
}
