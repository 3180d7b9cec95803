/*
 * Code-behind of a loading-animation control. Its write-only Message property shows the given text
 * in the Label_Message element.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DalsaVio.VelraBex.WpfUI.Controls
{
    public partial class UserControlMetroLoadingAnimation : UserControl
    {
        #region C'tors
        public UserControlMetroLoadingAnimation()
        {
            InitializeComponent();
        }
        #endregion

        public String Message { set { Label_Message.Content = value; } }
    }
}
