/*
 * Exposes a fixed palette of WPF colors built from the matching System.Drawing colors in
 * DalsaVio._Controls.Drawing.Colors, so WPF views can use the same values as that palette. Each
 * public static field is filled once, when the class is first used, by passing its counterpart
 * through Convert.
 */
using System.Windows.Media;
using static DalsaVio._Controls.Drawing;


namespace DalsaVio.VelraBex.WpfUI.Controls
{
    public class Colors
    {
        #region Convert System.Drawing.Color

        /// <summary>
        /// Copies alpha, red, green and blue one to one, so a half-transparent red (128, 255, 0, 0)
        /// stays (128, 255, 0, 0).
        /// </summary>
        internal static System.Windows.Media.Color Convert(System.Drawing.Color color)
        {
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        #endregion

        /// <summary>
        /// Values are read at type initialization and the color structs are copied, so later
        /// changes to the source palette do not show up here.
        /// </summary>
        public static System.Windows.Media.Color Control = Colors.Convert(DalsaVio._Controls.Drawing.Colors.Control);
        public static System.Windows.Media.Color ControlDark = Colors.Convert(DalsaVio._Controls.Drawing.Colors.ControlDark);
        public static System.Windows.Media.Color ControlLight = Colors.Convert(DalsaVio._Controls.Drawing.Colors.ControlLight);
        public static System.Windows.Media.Color ControlLightLight = Colors.Convert(DalsaVio._Controls.Drawing.Colors.ControlLightLight);
        public static System.Windows.Media.Color ActiveBorder = Colors.Convert(DalsaVio._Controls.Drawing.Colors.ActiveBorder);
        public static System.Windows.Media.Color Info = Colors.Convert(DalsaVio._Controls.Drawing.Colors.Info);
        public static System.Windows.Media.Color ControlText = Colors.Convert(DalsaVio._Controls.Drawing.Colors.ControlText);

        public static System.Windows.Media.Color ListView_HeaderBack = Colors.Convert(DalsaVio._Controls.Drawing.Colors.ListView_HeaderBack);
        public static System.Windows.Media.Color ListView_SelectionBack = Colors.Convert(DalsaVio._Controls.Drawing.Colors.ListView_SelectionBack);
        public static System.Windows.Media.Color ListView_HoverBack = Colors.Convert(DalsaVio._Controls.Drawing.Colors.ListView_HoverBack);
    }
}
