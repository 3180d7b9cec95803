/*
 * Offers Guid.Empty first, then cipher policies found through GetEntities.
 */
namespace DalsaVio.VelraBex._Types
{
    public sealed class skCipherTypeConverter : skEntityEmptyGuidTypeConverter
    {
    }
}
