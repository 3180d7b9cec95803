/*
 * Resource dictionary that loads the AeroLite style overrides as its Source only when the current
 * Windows visual style file is named AeroLite; otherwise it stays empty. The theme name comes from
 * uxtheme's GetCurrentThemeName and is checked once per process, with the answer cached in a
 * static nullable.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;


namespace DalsaVio.VelraBex.WpfUI.Infrastructure
{
    public class AeroLiteFixResourceDictionary : ResourceDictionary
    {
        [DllImport("uxtheme.dll", EntryPoint = "GetCurrentThemeName", CharSet = CharSet.Auto)]
        public static extern int GetCurrentThemeName(StringBuilder pszThemeFileName, int dwMaxNameChars, StringBuilder pszColorBuff, int dwMaxColorChars, StringBuilder pszSizeBuff, int cchMaxSizeChars);

        private static bool? _shoudFixTheme;


        public AeroLiteFixResourceDictionary()
        {
            if (ShouldFixTheme())
                this.Source = new Uri("/DalsaVio.VelraBex.WpfUI;component/Style/AeroLiteFix.xaml", UriKind.RelativeOrAbsolute);
        }


        private static string GetThemeName()
        {
            StringBuilder fileName = new StringBuilder(260);
            // A non-zero HRESULT gives null. On success the file name without extension is used,
            // so aerolite.msstyles yields aerolite.
            return GetCurrentThemeName(fileName, fileName.Capacity, null, 0, null, 0) != 0 ? null : System.IO.Path.GetFileNameWithoutExtension(fileName.ToString());
        }

        private static bool ShouldFixTheme()
        {
            if (!_shoudFixTheme.HasValue)
            {
                var themeName = GetThemeName();
                // A null or empty name means no overrides. The comparison ignores case, so
                // aerolite matches AeroLite.
                _shoudFixTheme = !string.IsNullOrEmpty(themeName) && string.Compare(themeName, "AeroLite", StringComparison.OrdinalIgnoreCase) == 0;
            }
            return _shoudFixTheme.Value;
        }
    }
}
