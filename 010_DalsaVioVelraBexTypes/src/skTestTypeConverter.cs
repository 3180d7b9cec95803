/*
 * GetEntities maps this converter type to TypeCore's user-defined tests.
 */
namespace DalsaVio.VelraBex._Types
{
    public sealed class skTestTypeConverter : skEntityGuidTypeConverter
    {
    }
}
