/*
 * License bit flags; Professional combines bits 0 to 2 (value 7), and Secure adds FDE, giving 15.
 */
using System;

namespace DalsaVio.VelraBex.Types.License
{
	[Flags]
	public enum EAgentsLicenses:int
	{
		DPE = (1<<0),
		ESA = (1<<1),
		DCS = (1<<2),
		FDE = (1<<3),
		AntivirusDeprecated = (1<<28),
		ServerSide = (1<<24),

		Professional = (DPE | ESA | DCS),
		Secure = (Professional | FDE)
	}
}
