/*
 * WPF loading-animation control whose only code-behind member is a write-only Message property
 * that puts the given text into the Label_Message label.
 */
using System.Windows;
using System.Windows.Controls;

namespace dalsavio.Control.LoadingAnimation
{
    /// <summary>
    /// MetroLoadingAnimation.xaml 的交互逻辑
    /// </summary>
    public partial class UserControlMetroLoadingAnimation : UserControl
    {
        public UserControlMetroLoadingAnimation()
        {
            InitializeComponent();
        }

        public string Message
        {
            set
            {
                Label_Message.Content = value;
            }
        }
    }
}
