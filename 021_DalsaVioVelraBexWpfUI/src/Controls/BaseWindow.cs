/*
 * WPF window base whose constructor sets the title from a localized resource string and the icon
 * from a resource URI.
 */
using System.Windows.Media.Imaging;
using DalsaVio._Localization;
using DalsaVio._Resources;


namespace DalsaVio.VelraBex.WpfUI.Controls
{
    public class BaseWindow : System.Windows.Window
    {
        public BaseWindow()
        {
            Title = Messages.GetResourceString("text_console_title");
            Icon = BitmapFrame.Create(DalsaVio._Resources.Resources.GetUri("skin_console_icon"));
        }
    }
}
