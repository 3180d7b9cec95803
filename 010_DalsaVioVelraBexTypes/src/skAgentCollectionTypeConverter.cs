/*
 * GetEntities maps this converter type to TypeCore's agent collections.
 */
namespace DalsaVio.VelraBex._Types
{
    public sealed class skAgentCollectionTypeConverter : skEntityGuidTypeConverter
    {
    }
}
