/*
 * Product version bit mask in which single bits name editions and wider masks name suites.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.CommonConfiguration.Enums
{
	/// <summary>
	/// Product versions bit mask.
	/// </summary>
	[SuppressMessage( "Microsoft.Usage", "CA2217:DoNotMarkEnumsWithFlags" )]
	[Flags]
	public enum EVersions
	{
		Full                          = 0xFFFF,
		None                          = 0,
		FlexibleDataEncryption        = (1 << 6),
		AntivirusProtectionDeprecated = (1 << 8),
		ServerSideEdition             = (1 << 9),
		/// <summary>
		/// 0x3F sets bits 0 to 5, so UltimateSecuritySuite below is 0x3F | 0x40 = 0x7F, and Full
		/// (0xFFFF) also covers bits 8 and 9.
		/// </summary>
		EndpointSecuritySuite         = 0x3F,
		UltimateSecuritySuite         = (EndpointSecuritySuite | FlexibleDataEncryption),
		USE_FDE_ONLY = FlexibleDataEncryption
	}
}
