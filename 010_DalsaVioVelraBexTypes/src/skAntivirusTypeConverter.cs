/*
 * Offers Guid.Empty first, then antivirus configurations found through GetEntities.
 */
namespace DalsaVio.VelraBex._Types
{
    public sealed class skAntivirusTypeConverter : skEntityEmptyGuidTypeConverter
    {
    }
}
