/*
 * Converts an ELocale member name into a lowercase language code, with an uppercase region part
 * when there is one.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.CommonConfiguration.Enums
{
    /// <summary>
    /// Summary description for ELocaleWriter.
    /// </summary>
    public static class ELocaleWriter
    {
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
        public static String FromEnumToIso639(ELocale value)
        {
            String res = value.ToString().ToLowerInvariant();
            // Names longer than two letters are split after the second letter, e.g. a name such as
            // ENUS becomes en-US. A two-letter name such as FR stays lowercase as fr.
            if (res.Length > 2)
                res = res.Substring(0, 2) + "-" + res.Substring(2).ToUpperInvariant();
            return res;
        }
    }
}
