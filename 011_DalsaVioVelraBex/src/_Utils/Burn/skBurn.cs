/*
 * Two enums: burn media kinds with NoMedia as zero, and IMAPI version choices.
 */
namespace DalsaVio.VelraBex._Utils.Burn
{
  public enum eBurnMediaTypes
	{
		NoMedia = 0,
		MediaCd,
		MediaCdw,
		MediaDvd,
		MediaDvdw
	}
  public enum eBurnIMAPIVersion
  {
    ImapiVersionAuto = 0,
    ImapiVersion1 = 1,
    ImapiVersion2 = 2
  }
}
