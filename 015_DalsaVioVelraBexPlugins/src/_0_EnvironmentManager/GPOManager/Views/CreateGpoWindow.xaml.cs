/*
 * Window for creating a GPO that puts keyboard focus in the new-policy text box once the window
 * has loaded and the box created from XAML is ready.
 */
using System.Windows;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager.Views
{
    /// <summary>
    /// Logique d'interaction pour CreateGpoWindow.xaml
    /// </summary>
    public partial class CreateGpoWindow : WpfUI.Controls.BaseWindow
    {
        public CreateGpoWindow()
        {
            InitializeComponent();
            Loaded += CreateGpoWindow_Loaded;
        }

        private void CreateGpoWindow_Loaded(object sender, RoutedEventArgs e)
        {
            NewPolicyTextbox.Focus();
        }
    }
}
