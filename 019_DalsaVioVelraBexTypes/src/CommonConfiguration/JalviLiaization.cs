using System;
using System.Threading;
using System.Globalization;

namespace DalsaVio.VelraBex.Types.CommonConfiguration
{
	/// <summary>
	/// Class that hold the default localization for a resource file
	/// </summary>
	public static class JalviLiaization
	{
		///<summary>
		/// Sets the default localization
		///</summary>
		public static Enums.ELocale DefaultLocalization { get; private set; }
		///<summary>
		/// Refreshes the localization
		///</summary>
		public static void Refresh()
		{
			CultureInfo c = Thread.CurrentThread.CurrentUICulture;
			// "fr-FR" becomes "FR_FR", and a neutral culture "fr" becomes "FR". The name must
			// match an ELocale member exactly.
			string n = c.Name.ToUpperInvariant().Replace('-', '_');
			// An unmatched culture keeps the previous value.
			if (Enum.IsDefined(typeof(Enums.ELocale), n))
			{
				DefaultLocalization = (Enums.ELocale)Enum.Parse(typeof(Enums.ELocale), n);
			}
		}
		static JalviLiaization()
		{
			// EN is set before Refresh so that an unmatched UI culture falls back to EN.
			DefaultLocalization = Enums.ELocale.EN;
			Refresh();
		}
	}
}
