/*
 * Code-behind for the user-creation window. Once loaded, it hands the view model's configuration
 * to the property grid and pushes both password boxes' text into the view model.
 */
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
            // DataContext must already be a UserCreationViewModel when the window loads. Otherwise
            // nothing is wired.
            UserCreationViewModel viewModel = this.DataContext as UserCreationViewModel;
            if (viewModel != null)
            {
                this.configurationPropertyGrid.Object = viewModel.Configuration;
                // a PasswordBox has no binding: its text reaches the view model as it changes
                this.TextboxPassword.PasswordChanged += (s, a) => viewModel.Password = this.TextboxPassword.Password;
                this.TextboxPasswordConfirm.PasswordChanged += (s, a) => viewModel.PasswordConfirm = this.TextboxPasswordConfirm.Password;
            }
        }
    }
}
