using System.Windows;
using System.Windows.Controls;
using DalsaVio.VelraBex.WpfUI.Controls;

namespace DalsaVio.VelraBex.Plugins
{
    public partial class UserCreationWindow : BaseWindow
    {
        public UserCreationWindow()
        {
            this.InitializeComponent();
        }

        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The property grid is filled only when the DataContext is this view model, set before
            // the window loads.
            UserCreationViewModel viewModel = this.DataContext as UserCreationViewModel;
            if (viewModel != null)
            {
                this.configurationPropertyGrid.Object = viewModel.Configuration;
            }
        }
    }
}
