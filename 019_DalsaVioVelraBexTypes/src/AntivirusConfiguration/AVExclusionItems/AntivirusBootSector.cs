/*
 * Defines a boot-sector item as a volume item, so its name must be a single letter; it starts as
 * "C" and displays that letter.
 */
using System.Drawing.Design;
using DalsaVio.VelraBex.Types.GlobalConfiguration;
using DalsaVio._AntivirusEngine;
using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio.VelraBex.Types.CommonConfiguration.UIEditors;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using System.Diagnostics.CodeAnalysis;
using DalsaVio.VelraBex.Types.CommonConfiguration;

namespace DalsaVio.VelraBex.Types.AntivirusConfiguration.AVExclusionItems
{
    public class AntivirusBootSector : AntivirusVolume
	{
		public AntivirusBootSector()
        {
			// Goes through the validating volume setter, which accepts only one letter.
			Name = "C";
		}

        public override string ToString()
        {
            return Name;
        }
	}
}
