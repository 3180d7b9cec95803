/*
 * Contract for types that take an AvrIniConfig and fill it.
 */
namespace DalsaVio.VelraBex._Types.AntiVirus
{
    public interface IIniConf
    {
        void FillIniConfig(AvrIniConfig iniConf);
    }
}
