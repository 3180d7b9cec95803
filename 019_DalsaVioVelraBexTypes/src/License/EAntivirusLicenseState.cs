/*
 * Lists three license states, with Valid as zero and so the default.
 */
namespace DalsaVio.VelraBex.Types.License
{
    public enum EAntivirusLicenseState
    {
        Valid,
        Expired,
        NoLicense
    }
}
