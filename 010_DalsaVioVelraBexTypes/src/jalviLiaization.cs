/*
 * Keeps a process-wide default locale, chosen at startup from the current UI culture.
 */
using System;
using System.Globalization;

namespace DalsaVio.VelraBex._Types
{
	public class jalviLiaization
	{
		private static eLocal _defaultLocalization;

		static jalviLiaization()
		{
			_defaultLocalization = eLocal.en;
			jalviLiaization.Refresh();
		}

		public static eLocal DefaultLocalization
		{
			get
			{ return _defaultLocalization; }
			set
			{ _defaultLocalization=value;}
		}

		public static void Refresh()
		{
			// For example, fr-FR becomes fr_fr; without a matching enum name, the current value
			// stays.
			String current = CultureInfo.CurrentUICulture.Name.ToLowerInvariant().Replace('-','_');
			if (Enum.IsDefined(typeof(eLocal), current) == true)
				_defaultLocalization = (eLocal)Enum.Parse(typeof(eLocal),current, false);
		}
	}
}
