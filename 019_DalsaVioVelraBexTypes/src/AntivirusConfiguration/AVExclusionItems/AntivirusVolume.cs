/*
 * Defines a volume entry whose name must be exactly one letter, stored upper-case. New entries
 * start as "C". Because Name is sealed, subclasses such as AntivirusBootSector keep this rule.
 */
using System;
using System.Drawing.Design;
using DalsaVio.VelraBex.Types.GlobalConfiguration;
using DalsaVio._AntivirusEngine;
using DalsaVio._Utils;
using DalsaVio._Localization;
using System.Globalization;
using DalsaVio._Types;
using DalsaVio.VelraBex.Types.CommonConfiguration.UIEditors;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using System.Diagnostics.CodeAnalysis;
using DalsaVio.VelraBex.Types.CommonConfiguration;

namespace DalsaVio.VelraBex.Types.AntivirusConfiguration.AVExclusionItems
{
	public class AntivirusVolume : EditorItem
	{
        public AntivirusVolume(AntivirusVolume antivirusVolume) : base(antivirusVolume)
        {
            // The base constructor has already copied the name; assigning it again runs the
            // one-letter check on the copy.
            if (antivirusVolume!=null)
            {
                Name = antivirusVolume.Name;
            }
        }

		public AntivirusVolume()
        {
			Name="C";
		}

		[SkyDiffKey]
		public override sealed string Name
		{
			get
			{
				return base.Name;
			}

			set
			{
                if (value != null)
                {
                    var tmp = value.ToUpperInvariant();
                    // "d" is stored as "D"; "CD", "1" and "" throw FormatException.
                    if ((tmp.Length == 1) && (Char.IsLetter(tmp[0])))
                    {
                        base.Name = tmp;
                    }
                    else
                    {
                        throw new FormatException(string.Format(CultureInfo.InvariantCulture, Messages.GetString("Invalid syntax : {0}"), value));
                    }
                }
			}
		}

        public override string ToString()
        {
            return Name;
        }
	}
}
