/*
 * Shows the expected CSV layout using the configured separator, and keeps the window open while
 * the bound view model's close command cannot run.
 */
using DalsaVio.VelraBex.WpfUI.Controls;
using System.ComponentModel;

namespace DalsaVio.VelraBex.Plugins._9_DeviceEnrollment
{
    public partial class MassPreEnrollWindow : BaseWindow
    {
        public MassPreEnrollWindow()
        {
            InitializeComponent();
            ExpectedFormatDetail.Text = string.Format(_Localization.Messages.GetString("__massPreEnrollWindow_expectedFormatDetail"), VelraBex.Core.Instance.Configuration.CsvSeparator);
        }
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // If the DataContext is not a MassPreEnrollVM, the comparison is null == false, which
            // is false, so closing goes ahead.
            e.Cancel = (DataContext as MassPreEnrollVM)?.CloseCommand.CanExecute(null) == false;
        }
    }
}
