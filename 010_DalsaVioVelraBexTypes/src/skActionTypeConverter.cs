/*
 * GetEntities maps this converter type to TypeCore's user-defined actions.
 */
namespace DalsaVio.VelraBex._Types
{
    public sealed class skActionTypeConverter : skEntityGuidTypeConverter
    {
    }
}
