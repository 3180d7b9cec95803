/*
 * Five locales numbered 0 to 4 in order, with DE first.
 */
namespace DalsaVio.VelraBex.Types.CommonConfiguration.Enums
{
    public enum ELocale
    {
        DE = 0,
        EN,
        ES,
        FR,
        PTBR,
    }
}
