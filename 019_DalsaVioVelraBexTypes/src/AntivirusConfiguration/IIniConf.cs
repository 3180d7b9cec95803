/*
 * Lets a settings object write its values into an AntivirusIniConfig.
 */
namespace DalsaVio.VelraBex.Types.AntivirusConfiguration
{
    public interface IIniConf
    {
        void FillIniConfig(AntivirusIniConfig conf);
    }
}
