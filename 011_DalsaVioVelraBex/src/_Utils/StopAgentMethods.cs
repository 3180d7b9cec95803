/*
 * Decodes and manages stop-agent keys through SRCertificateDB. StopAgentDecryptMessage decrypts a
 * message into an MD5 string and a byte whose low nibble selects the action and whose high nibble
 * selects the period, and maps both to localized text, the period through PeriodString.
 * StopAgentGetCurrent loads the key for the current version from the database into the static
 * SKElgamalKey fields.
 */
using System;
using DalsaVio.api;
using DalsaVio.VelraBex.Types;
using DalsaVio._Localization;
using DalsaVio._Utils;
using System.Globalization;

namespace DalsaVio.VelraBex._Utils
{
	public static class StopAgentMethods
	{
		/// <summary>
		/// Holds fifteen labels indexed by period: 0 is reboot, 1 to 3 are 5, 15 and 30 minutes, 4
		/// to 7 are 1, 3, 6 and 12 hours, and 8 to 14 are 1 to 7 days. They are localized once,
		/// when the class is first used.
		/// </summary>
		public static readonly string[] PeriodString = new string[]
		{
			Messages.GetString( DalsaVio._Localization.Strings.__stopagent_reboot__, true )
			, string.Format( Messages.GetString( DalsaVio._Localization.Strings.__Count__min, true ), 5 )
			, string.Format( Messages.GetString( DalsaVio._Localization.Strings.__Count__min, true ), 15 )
			, string.Format( Messages.GetString( DalsaVio._Localization.Strings.__Count__min, true ), 30 )
			, string.Format( Messages.GetString( DalsaVio._Localization.Strings.__Count__hour_s_, true ), 1 )
			, string.Format( Messages.GetString( DalsaVio._Localization.Strings.__Count__hour_s_, true ), 3 )
			, string.Format( Messages.GetString( DalsaVio._Localization.Strings.__Count__hour_s_, true ), 6 )
			, string.Format( Messages.GetString( DalsaVio._Localization.Strings.__Count__hour_s_, true ), 12 )
			, string.Format("{0} {1}", 1, Messages.GetString( DalsaVio._Localization.Strings.__day_s_, true ))
			, string.Format("{0} {1}", 2, Messages.GetString( DalsaVio._Localization.Strings.__day_s_, true ))
			, string.Format("{0} {1}", 3, Messages.GetString( DalsaVio._Localization.Strings.__day_s_, true ))
			, string.Format("{0} {1}", 4, Messages.GetString( DalsaVio._Localization.Strings.__day_s_, true ))
			, string.Format("{0} {1}", 5, Messages.GetString( DalsaVio._Localization.Strings.__day_s_, true ))
			, string.Format("{0} {1}", 6, Messages.GetString( DalsaVio._Localization.Strings.__day_s_, true ))
			, string.Format("{0} {1}", 7, Messages.GetString( DalsaVio._Localization.Strings.__day_s_, true ))
		};

		/// <summary>
		/// Decrypts an encrypted stop-agent message
		/// </summary>
		/// <param name="message">message to decrypt</param>
		/// <param name="md5">md5 of the current template an stop agent</param>
		/// <param name="info">info about the content of the message</param>
		/// <param name="action">the action name</param>
		public static bool StopAgentDecryptMessage(IDatabaseClient db, string message, ref string md5, ref string info, ref string action)
		{
			byte value = 0;
			string md5string = string.Empty;
			// md5 and action are written only on success; on failure they keep the caller's
			// values.
			if (SRCertificateDB.DecryptMessage(db, message, ref md5string, ref value))
			{
				md5 = md5string;
				// A value of 0x31 gives level 1, stop, and period 3, so info is the 30-minute
				// label. The high nibble can reach 15, past the last index 14, and then info keeps
				// whatever the caller passed in.
				int level = value & 0xF;
				int period = value >> 4;

				if (period < PeriodString.Length)
				{
					info = PeriodString[period];
				}
				switch (level)
				{
					// Uninstall carries no period, so info is cleared.
					case 0:
					{
						action = Messages.GetString(DalsaVio._Localization.Strings.__stopagent_uninstall__, true);
						info = string.Empty;
						break;
					}
					case 1:
					{
						action = Messages.GetString(DalsaVio._Localization.Strings.__stopagent_stop__, true);
						if (period == 0)
						{
							info = Messages.GetString(DalsaVio._Localization.Strings.__stopagent_reboot__, true);
						}
						break;
					}
					case 8:
					{
						action = Messages.GetString(DalsaVio._Localization.Strings.__stopagent_standby__, true);
						break;
					}
					// Every other level, 2 to 7 and 9 to 15, is shown as a challenge numbered
					// level - 1, so level 3 shows 2.
					default:
					{
						action = string.Format(Messages.GetString(DalsaVio._Localization.Strings.__stopagent_challenge__, true), (level - 1));
						break;
					}
				}
				return true;
			}
			else
			{
				// A key that fails to decrypt returns false; info also marks it as invalid.
				info = Messages.GetString(DalsaVio._Localization.Strings.__Invalid_key_, true);
				return false;
			}
		}

		/// <summary>
		/// Generates a new key
		/// </summary>
		/// <returns>Returns true if no errors on generation</returns>
		public static bool StopAgentGenerate(IDatabaseClient db)
		{
			try
			{
				return SRCertificateDB.GenerateNew(db);
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.debug);
			}
			return false;
		}

		/// <summary>
		/// Retrieves the current Elgamal key from the database
		/// </summary>
		/// <returns>Returns true if the key was found</returns>
		public static bool StopAgentGetCurrent( IDatabaseClient db )
		{
			try
			{
				// Version 0 means there is no current key, so nothing is loaded.
				short version = SRCertificateDB.GetCurrentVersion( db ); 
				if (version == 0)
				{
					return false;
				}
				SRElgamal elgamal = SRCertificateDB.Get(db, version);
				if (elgamal == null)
				{
					return false;
				}
				
				// On success these static fields are overwritten with the key parts; on any
				// failure they keep their previous values. The version is formatted with the
				// invariant culture.
				SKElgamalKey.Alpha = elgamal.Alpha;
				SKElgamalKey.Beta = elgamal.Beta;
				SKElgamalKey.Primary = elgamal.Prim;
				SKElgamalKey.Version = version.ToString(System.Globalization.CultureInfo.InvariantCulture);
				return true;
			}
			catch (Exception exc)
			{
				// An exception becomes a warning message for the user and a false result.
				Logger.Instance.LogUserMessage(exc.Message, eMessageSeverity.warning);
			}
			return false;
		}
	}
}
