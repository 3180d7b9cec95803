/*
 * GetEntities maps this converter type to TypeCore's configurations.
 */
namespace DalsaVio.VelraBex._Types
{
    public sealed class skConfigurationTypeConverter : skEntityGuidTypeConverter
    {
    }
}
