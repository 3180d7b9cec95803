/*
 * Window for mass GPO import that, once loaded, runs the add-file command of its GpoMassImportVm
 * data context, so opening it starts by adding a file; with any other data context nothing
 * happens.
 */
using System.Windows;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager.Views
{
    /// <summary>
    /// Logique d'interaction pour MassImportGpoWindow.xaml
    /// </summary>
    public partial class MassImportGpoWindow : WpfUI.Controls.BaseWindow
    {
        public MassImportGpoWindow()
        {
            InitializeComponent();
            Loaded += MassImportGpoWindow_Loaded;
        }

        private void MassImportGpoWindow_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as ViewModels.GpoMassImportVm)?.AddFileToImportCommand.Execute(null);
        }
    }
}
