/*
 * Defines a process entry as a file entry with a length limit. Its Name setter throws when the
 * upper-cased text is longer than 250 characters and otherwise passes it to the file setter, which
 * then checks the characters.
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
	public sealed class AntivirusProcess : AntivirusFile
	{
        /// <summary>
        /// Takes any AntivirusFile, so a plain file entry can be turned into a process entry with
        /// the same name and Guid.
        /// </summary>
        public AntivirusProcess(AntivirusFile from)
            : base(from)
        {
        }

		public AntivirusProcess()
		{
		}

		[SkyDiffKey]
		public override string Name
		{
			get
			{
				return base.Name;
			}
			set
			{
                if (value != null)
                {
                    string tmp = value.ToUpperInvariant();

                    // 250 characters pass and 251 throw; the character check in AntivirusFile runs
                    // only after this length check.
                    if (tmp.Length > 250)
                    {
                        throw new FormatException(string.Format(CultureInfo.InvariantCulture, Messages.GetString("Invalid syntax : {0}"), value));
                    }

                    base.Name = tmp;
                }
			}
		}

		public const int MaximumException = 128;
	}
}
