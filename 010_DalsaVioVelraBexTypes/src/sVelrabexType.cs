/*
 * Plugin version string constant, visible only inside this assembly.
 */
namespace DalsaVio.VelraBex._Types
{
    internal struct sVelrabexType
    {
        public const string PLUGIN_VERSION = "5.1.0.0";
    }
}
