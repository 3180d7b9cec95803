/*
 * Code-behind for the security GPO import window, which only loads its XAML markup.
 */
namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager.Views
{
    public partial class ImportSecurityGpoWindow : WpfUI.Controls.BaseWindow
    {
        public ImportSecurityGpoWindow()
        {
            InitializeComponent();
        }
    }
}
