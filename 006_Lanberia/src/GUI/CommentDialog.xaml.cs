/*
 * Shows a dialog whose OK button sets DialogResult to true, which closes the window and makes
 * ShowDialog return true.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lanberia.GUI
{
    /// <summary>
    /// Interaction logic for CommentDialog.xaml
    /// </summary>
    public partial class CommentDialog : Window
    {
        public CommentDialog()
        {
            InitializeComponent();
        }

        void ButtonOk(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
