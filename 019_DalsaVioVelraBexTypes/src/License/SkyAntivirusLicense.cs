/*
 * Holds a license both as its Base64 text and as decoded license data, and offers the expiration
 * date formatted as a short date string, or an empty string when the stored date is out of range.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using DalsaVio._Controls;
using DalsaVio.VelraBex.Types.AntivirusConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.License
{
	[Serializable]
	[SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
	public struct SkyAntivirusLicense
	{
		public string	LicenseBase64		{ get; set; }
		public AntivirusIniConfig.WinKeyLicData
				LicenseData { get; set; }

		public string ExpDate
		{
			get
			{
				// Only a year of 1..9999, a month of 1..12 and a positive day are formatted. For
				// example, a date with Year 0 gives an empty string instead of throwing.
				if (LicenseData.expirationDate.Year >= 1 &&
					LicenseData.expirationDate.Year <= 9999 &&
					LicenseData.expirationDate.Month >= 1 &&
					LicenseData.expirationDate.Month <= 12 &&
					LicenseData.expirationDate.Day >= 1)
				{
					// ToShortDateString uses the current culture's short date pattern.
					return new DateTime(LicenseData.expirationDate.Year, LicenseData.expirationDate.Month, LicenseData.expirationDate.Day).ToShortDateString();
				}
				return string.Empty;
			}
		}
	}
}
