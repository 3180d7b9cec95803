/*
 * Declares a class with no state and only an empty parameterless constructor.
 */
namespace DalsaVio.VelraBex._Types.ExtendedXP
{
    public class skExtXPMonitoringContainer
    {

        public skExtXPMonitoringContainer()
        {

        }
    }
}
